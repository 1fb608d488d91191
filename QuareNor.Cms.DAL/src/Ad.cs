/*
 * Data access for ads in the ad table, plus the per-class JavaScript snippet files built from
 * them. CreateAdLinks selects the code of each enabled, currently running ad of one class in
 * display order, concatenates it, and writes the result to the cache directory. The RemoveAdLinks
 * overloads clear those files so they can be rebuilt. The CRUD methods map AdInfo to and from rows
 * through DalHelper, and the paged list joins AdClass to add the class name.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Collections.Generic;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 广告
    /// </summary>
    public class Ad
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "ad";
        //广告js文件目录
        private const string filePath = "~/Logs/Cache/";

        /// <summary>
        /// 按广告样式生成使用期内的广告js(写入 Ad_样式Id.js 并返回内容)
        /// </summary>
        public string CreateAdLinks(int classId)
        {
            StringBuilder sb = new StringBuilder();
            // The time window is checked against the database server's getdate(), not the web
            // server clock. Ties in [order] fall back to id. classId is an int, so it concatenates
            // as a plain number.
            DataTable dt = DalHelper.GetList(currTableName, -1, "code", " and [class_id]=" + classId + " and disabled=0 and [start_time]<=getdate() and [end_time]>=getdate() order by [order] asc,id asc");
            foreach (DataRow dr in dt.Rows)
            {
                // Snippets are joined with no separator, so each ad's code must be complete on its
                // own. When no ad matches, the file and the returned text are empty.
                sb.Append(dr["code"].ToString());
            }
            Utils.CreateFile(Utils.GetMapPath(filePath + "Ad_" + classId + ".js"), sb.ToString(), Encoding.UTF8);
            return sb.ToString();
        }

        /// <summary>
        /// 删除所有广告js文件
        /// </summary>
        public void RemoveAdLinks()
        {
            string path = Utils.GetMapPath(filePath);
            if (Directory.Exists(path))
            {
                // Removes every class's snippet file at once. A missing directory is treated as
                // nothing to delete.
                foreach (string file in Directory.GetFiles(path, "Ad_*.js"))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// 删除某广告样式的js文件
        /// </summary>
        public static bool RemoveAdLinks(int classId)
        {
            // Returns false when the class has no file, so callers can tell that nothing was
            // removed.
            string file = Utils.GetMapPath(filePath + "Ad_" + classId + ".js");
            if (File.Exists(file))
            {
                File.Delete(file);
                return true;
            }
            return false;
        }

        public AdInfo GetAdInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            if (dr == null)
            {
                return null;
            }
            AdInfo model = new AdInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.no = DalHelper.ToStr(dr["no"]);
            model.class_id = DalHelper.ToInt(dr["class_id"]);
            model.type = DalHelper.ToInt(dr["type"]);
            model.target_url = DalHelper.ToStr(dr["target_url"]);
            model.description = DalHelper.ToStr(dr["description"]);
            model.file_path = DalHelper.ToStr(dr["file_path"]);
            model.width = DalHelper.ToInt(dr["width"]);
            model.height = DalHelper.ToInt(dr["height"]);
            model.target_html_id = DalHelper.ToStr(dr["target_html_id"]);
            model.start_time = DalHelper.ToDate(dr["start_time"]);
            model.end_time = DalHelper.ToDate(dr["end_time"]);
            // ToValues stores disabled as 1 or 0, and ToBool reads it back here.
            model.disabled = DalHelper.ToBool(dr["disabled"]);
            model.code = DalHelper.ToStr(dr["code"]);
            model.order = DalHelper.ToInt(dr["order"]);
            return model;
        }

        /// <summary>
        /// The id column is left out, so inserts do not supply a key and updates never change it.
        /// Each key must match a column name in the table.
        /// </summary>
        private static Dictionary<string, object> ToValues(AdInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("no", model.no);
            values.Add("class_id", model.class_id);
            values.Add("type", model.type);
            values.Add("target_url", model.target_url);
            values.Add("description", model.description);
            values.Add("file_path", model.file_path);
            values.Add("width", model.width);
            values.Add("height", model.height);
            values.Add("target_html_id", model.target_html_id);
            values.Add("start_time", model.start_time);
            values.Add("end_time", model.end_time);
            values.Add("disabled", model.disabled ? 1 : 0);
            values.Add("code", model.code);
            values.Add("order", model.order);
            return values;
        }

        public bool Add(AdInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        public bool Update(AdInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        /// <summary>
        /// True only when at least one row was actually deleted; an unknown id returns false.
        /// </summary>
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }
        public bool DeleteByClassId(int classId) { return ITable.Delete(currTableName, " and [class_id]=" + classId) > 0; }

        /// <summary>
        /// 分页列表(含样式名称name)
        /// </summary>
        public DataTable GetCDataList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            // andWhere is raw SQL appended after "where 1=1", so it must begin with " and" or be
            // empty. recordCount uses the same filter, so the page bounds agree with the total.
            recordCount = DalHelper.GetCount(currTableName, andWhere);
            string pageSql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, "select * from " + currTableName + " where 1=1 " + andWhere, orderBy);
            // The left join keeps ads whose class row is gone; their name column is null.
            return DbHelper.GetDataTable(SqlHelper.Join(pageSql, "as a", "a.*,b.[name]", "left join " + AdClass.currTableName + " as b on a.class_id=b.id" + SqlHelper.GetJoinOrderBy(orderBy, "a")));
        }
    }
}
