/*
 * Maps content model records, stored in the table named by the prefix plus "sys_model", to
 * SysModelInfo objects. Unlike SMS templates, ids are chosen by the caller: Add checks Exists
 * first and then inserts the id itself. ToModel reads from any name-to-value lookup, so database
 * rows and request collections share one mapping, and ToValues turns the two flags into 1 or 0 for
 * storage. article_headcode is written only by UpdateArticleHeadcode; ToModel does not read it and
 * ToValues does not write it, so Update leaves it unchanged.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 内容模型(每个模型对应一张文章表)
    /// </summary>
    public class SysModel
    {
        //表名
        public static string currTableName = SiteConfig.TablePrefix + "sys_model";

        /// <summary>
        /// enable and article_isedithtml go through ToInt and stay integers, while is_create_static
        /// and is_ziphtml go through ToBool.
        /// </summary>
        private static SysModelInfo ToModel(Func<string, object> v)
        {
            SysModelInfo model = new SysModelInfo();
            model.id = DalHelper.ToInt(v("id"));
            model.name = DalHelper.ToStr(v("name"));
            model.enable = DalHelper.ToInt(v("enable"));
            model.article_path = DalHelper.ToStr(v("article_path"));
            model.dyn_article_path = DalHelper.ToStr(v("dyn_article_path"));
            model.article_isedithtml = DalHelper.ToInt(v("article_isedithtml"));
            model.article_ext_nav = DalHelper.ToStr(v("article_ext_nav"));
            model.article_search_fields = DalHelper.ToStr(v("article_search_fields"));
            model.article_search_html = DalHelper.ToStr(v("article_search_html"));
            model.channel_no_list = DalHelper.ToStr(v("channel_no_list"));
            model.is_create_static = DalHelper.ToBool(v("is_create_static"));
            model.is_ziphtml = DalHelper.ToBool(v("is_ziphtml"));
            model.arr_str = DalHelper.ToStr(v("arr_str"));
            return model;
        }

        /// <summary>
        /// Flags are stored as numbers, e.g. is_ziphtml true gives 1 and false gives 0; id is left
        /// out so Update cannot change it.
        /// </summary>
        private static Dictionary<string, object> ToValues(SysModelInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("name", model.name);
            values.Add("enable", model.enable);
            values.Add("article_path", model.article_path);
            values.Add("dyn_article_path", model.dyn_article_path);
            values.Add("article_isedithtml", model.article_isedithtml);
            values.Add("article_ext_nav", model.article_ext_nav);
            values.Add("article_search_fields", model.article_search_fields);
            values.Add("article_search_html", model.article_search_html);
            values.Add("channel_no_list", model.channel_no_list);
            values.Add("is_create_static", model.is_create_static ? 1 : 0);
            values.Add("is_ziphtml", model.is_ziphtml ? 1 : 0);
            values.Add("arr_str", model.arr_str);
            return values;
        }

        /// <summary>
        /// 增加模型(id由调用者指定,已存在时返回false)
        /// </summary>
        public bool Add(SysModelInfo model)
        {
            // Returns false without writing when a row with this id is already present.
            if (Exists(model.id))
            {
                return false;
            }
            Dictionary<string, object> values = ToValues(model);
            // id is added only here because inserts are the only writes that set it.
            values.Add("id", model.id);
            return DalHelper.Insert(currTableName, values);
        }
        public bool Update(SysModelInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        public bool Update(List<Model_Field> fields, string andWhere) { return DalHelper.Update(currTableName, fields, andWhere); }
        /// <summary>
        /// True only when at least one row was removed.
        /// </summary>
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }

        public SysModelInfo GetSysModelInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            // Returns null when no row has this id.
            return dr == null ? null : ToModel(k => dr[k]);
        }
        public SysModelInfo GetSysModelInfo(NameValueCollection requests)
        {
            // Request keys must match the column names; the flags are read through ToBool the same
            // way as from a row.
            return requests == null ? null : ToModel(k => requests[k]);
        }

        public string[] GetArray(string colNames, string andWhereOrderBy) { return ITable.GetArray(currTableName, colNames, andWhereOrderBy); }
        public object GetSingle(string colName, string andWhereOrderBy) { return DalHelper.GetSingle(currTableName, colName, andWhereOrderBy); }
        /// <summary>
        /// For id 3 this counts rows matching " and [id]=3" and is true when the count is above
        /// zero.
        /// </summary>
        public bool Exists(int id) { return Exists(" and [id]=" + id); }
        public bool Exists(string andWhere) { return DalHelper.GetCount(currTableName, andWhere) > 0; }
        /// <summary>
        /// Same as the next overload with topCount -1 and all columns.
        /// </summary>
        public DataTable GetList(string andWhereOrderBy) { return DalHelper.GetList(currTableName, -1, "*", andWhereOrderBy); }
        public DataTable GetList(int topCount, string andWhereOrderBy) { return DalHelper.GetList(currTableName, topCount, "*", andWhereOrderBy); }
        public int GetCount(string andWhere) { return DalHelper.GetCount(currTableName, andWhere); }

        /// <summary>
        /// 修改文章页头部html
        /// </summary>
        public bool UpdateArticleHeadcode(int id, string headCode)
        {
            // Writes a single column outside the ToValues map, so later full Updates keep the
            // stored head code.
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("article_headcode", headCode);
            return DalHelper.Update(currTableName, values, " and [id]=" + id);
        }
    }
}
