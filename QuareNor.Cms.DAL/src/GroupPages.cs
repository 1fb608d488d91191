/*
 * Registers back-office pages in the prefixed group_pages table; each page is identified by a
 * code_no and carries a name, a path and a group name. GetGroupPagesInfo, Exist, GetPageName and
 * one Delete overload are keyed by code_no, passed through SqlHelper.FieldFilter. Update and the
 * other Delete are keyed by the numeric id. Listing comes in two forms: a filtered list without
 * paging, and a paged list that takes its total record count as an argument, which GetCount can
 * supply.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 后台页面权限登记(按页面代码)
    /// </summary>
    public class GroupPages
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "group_pages";

        /// <summary>
        /// id is not in the map, so Update never changes the key.
        /// </summary>
        private static Dictionary<string, object> ToValues(GroupPagesInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("code_no", model.code_no);
            values.Add("page_name", model.page_name);
            values.Add("page_path", model.page_path);
            values.Add("group_name", model.group_name);
            return values;
        }

        public GroupPagesInfo GetGroupPagesInfo(string codeno)
        {
            // Takes the first row with this code, or returns null when none exists.
            DataRow dr = DalHelper.GetRow(currTableName, " and [code_no]=" + SqlHelper.FieldFilter(codeno));
            if (dr == null)
            {
                return null;
            }
            GroupPagesInfo model = new GroupPagesInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.code_no = DalHelper.ToStr(dr["code_no"]);
            model.page_name = DalHelper.ToStr(dr["page_name"]);
            model.page_path = DalHelper.ToStr(dr["page_path"]);
            model.group_name = DalHelper.ToStr(dr["group_name"]);
            return model;
        }

        /// <summary>
        /// True when one or more rows carry this code.
        /// </summary>
        public bool Exist(string codeno) { return GetCount(" and [code_no]=" + SqlHelper.FieldFilter(codeno)) > 0; }
        public string GetPageName(string codeno)
        {
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "page_name", " and [code_no]=" + SqlHelper.FieldFilter(codeno)));
        }

        public bool Add(GroupPagesInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        public bool Update(GroupPagesInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        /// <summary>
        /// Returns true when at least one row with this code was removed.
        /// </summary>
        public bool Delete(string codeno) { return ITable.Delete(currTableName, " and [code_no]=" + SqlHelper.FieldFilter(codeno)) > 0; }
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }

        /// <summary>
        /// There is no order by, so rows come back in whatever order the database returns.
        /// </summary>
        public DataTable GetList(string andWhere) { return DalHelper.GetList(currTableName, -1, "*", andWhere); }
        public int GetCount(string andWhere) { return DalHelper.GetCount(currTableName, andWhere); }
        /// <summary>
        /// recordCount is passed in, not computed here, so it should come from GetCount with the
        /// same andWhere; otherwise the page math works from a wrong total.
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(currTableName, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }
    }
}
