/*
 * Handles custom forms in two layers: the form definitions in the data_form table, and the
 * submitted records kept in whatever table each form names in table_name. One ToModel mapping
 * builds a DataFormInfo either from a database row or from a request's name/value pairs, so both
 * sources are read field for field alike. The record methods use a DataFormInfo for its table name
 * and, on writes, for the column values from GetDictionary. Callers supply the conditions for
 * updates, deletes and lists.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 自定义表单(记录存于table_name指定的表,主键列table_id_name)
    /// </summary>
    public class DataForm
    {
        //表名
        public static string currTableName = SiteConfig.TablePrefix + "data_form";

        /// <summary>
        /// v looks up a value by column name. A key that returns null maps to "" or 0 through the
        /// DalHelper converters.
        /// </summary>
        private static DataFormInfo ToModel(Func<string, object> v)
        {
            DataFormInfo model = new DataFormInfo();
            model.id = DalHelper.ToInt(v("id"));
            model.title = DalHelper.ToStr(v("title"));
            model.table_name = DalHelper.ToStr(v("table_name"));
            model.table_id_name = DalHelper.ToStr(v("table_id_name"));
            model.search_fields = DalHelper.ToStr(v("search_fields"));
            model.search_html = DalHelper.ToStr(v("search_html"));
            model.ext_nav = DalHelper.ToStr(v("ext_nav"));
            model.back_html = DalHelper.ToStr(v("back_html"));
            model.operate_fields = DalHelper.ToStr(v("operate_fields"));
            // state, is_captcha and is_logined are kept as integers rather than bool flags.
            model.state = DalHelper.ToInt(v("state"));
            model.is_captcha = DalHelper.ToInt(v("is_captcha"));
            model.is_logined = DalHelper.ToInt(v("is_logined"));
            model.add_url = DalHelper.ToStr(v("add_url"));
            model.upt_url = DalHelper.ToStr(v("upt_url"));
            model.del_url = DalHelper.ToStr(v("del_url"));
            return model;
        }

        /// <summary>
        /// id is left out, so inserts let the table assign it and updates reach it only through the
        /// where clause.
        /// </summary>
        private static Dictionary<string, object> ToValues(DataFormInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("title", model.title);
            values.Add("table_name", model.table_name);
            values.Add("table_id_name", model.table_id_name);
            values.Add("search_fields", model.search_fields);
            values.Add("search_html", model.search_html);
            values.Add("ext_nav", model.ext_nav);
            values.Add("back_html", model.back_html);
            values.Add("operate_fields", model.operate_fields);
            values.Add("state", model.state);
            values.Add("is_captcha", model.is_captcha);
            values.Add("is_logined", model.is_logined);
            values.Add("add_url", model.add_url);
            values.Add("upt_url", model.upt_url);
            values.Add("del_url", model.del_url);
            return values;
        }

        #region 表单
        public bool Add(DataFormInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        public bool Update(DataFormInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        public bool Update(List<Model_Field> fields, string andWhere) { return DalHelper.Update(currTableName, fields, andWhere); }
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }

        public DataFormInfo GetDataFormInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            // The row indexer is wrapped so that ToModel reads from the row by column name.
            return dr == null ? null : ToModel(k => dr[k]);
        }
        public DataFormInfo GetDataFormInfo(NameValueCollection requests)
        {
            // Keys missing from the request come back null and become "" or 0. id is read from the
            // request as well, so a later Update targets whatever id was posted.
            return requests == null ? null : ToModel(k => requests[k]);
        }

        public string[] GetArray(string colNames, string andWhereOrderBy) { return ITable.GetArray(currTableName, colNames, andWhereOrderBy); }
        public object GetSingle(string colName, string andWhereOrderBy) { return DalHelper.GetSingle(currTableName, colName, andWhereOrderBy); }
        /// <summary>
        /// Delegates to the string overload with an id condition.
        /// </summary>
        public bool Exists(int id) { return Exists(" and [id]=" + id); }
        public bool Exists(string andWhere) { return DalHelper.GetCount(currTableName, andWhere) > 0; }
        public DataTable GetList(string andWhereOrderBy) { return DalHelper.GetList(currTableName, -1, "*", andWhereOrderBy); }
        public DataTable GetList(int topCount, string andWhereOrderBy) { return DalHelper.GetList(currTableName, topCount, "*", andWhereOrderBy); }
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(currTableName, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }
        public int GetCount(string andWhere) { return DalHelper.GetCount(currTableName, andWhere); }
        #endregion

        #region 记录
        /// <summary>
        /// Inserts into the table named by the form, not into data_form, using the column/value
        /// pairs from model.GetDictionary.
        /// </summary>
        public bool AddRecord(DataFormInfo model) { return DalHelper.Insert(model.table_name, model.GetDictionary()); }
        public bool UpdateRecord(DataFormInfo model, string andWhere) { return DalHelper.Update(model.table_name, model.GetDictionary(), andWhere); }
        /// <summary>
        /// Only the model's table name is used; andWhere alone decides which rows are removed.
        /// Returns true when the delete reports more than zero rows.
        /// </summary>
        public bool DeleteRecord(DataFormInfo model, string andWhere) { return ITable.Delete(model.table_name, andWhere) > 0; }
        /// <summary>
        /// A topCount of 0 or less returns every matching record.
        /// </summary>
        public DataTable GetRecordList(DataFormInfo model, int topCount, string andWhere) { return DalHelper.GetList(model.table_name, topCount, "*", andWhere); }
        public DataTable GetRecordList(DataFormInfo model, int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(model.table_name, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }

        /// <summary>
        /// 分页记录(关联其他表)
        /// </summary>
        public DataTable GetRecordList(DataFormInfo model, int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy, string joinAsTableName, string joinColNames, string joinOn)
        {
            // The page of records is selected from the form's table first. SqlHelper.Join then
            // wraps that paged query with the join, and joinOn is extended by an ordering that
            // SqlHelper.GetJoinOrderBy derives from orderBy and the joined alias.
            string pageSql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, "select " + colNames + " from " + model.table_name + " where 1=1 " + andWhere, orderBy);
            return DbHelper.GetDataTable(SqlHelper.Join(pageSql, joinAsTableName, joinColNames, joinOn + SqlHelper.GetJoinOrderBy(orderBy, joinAsTableName)));
        }
        /// <summary>
        /// Counts matching records in the form's own table rather than in data_form.
        /// </summary>
        public int GetRecordCount(DataFormInfo model, string andWhere) { return DalHelper.GetCount(model.table_name, andWhere); }
        #endregion
    }
}
