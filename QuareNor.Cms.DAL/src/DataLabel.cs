/*
 * Stores named labels whose value is either SQL text (type 0) or content of another type, and
 * looks them up by key. GetSqlValue and GetKeyValue split on type, so an SQL label and a text
 * label can share a key without one hiding the other. Both return "" when no label matches. The
 * instance methods are the usual add, edit, delete and list operations built on DalHelper.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 数据标签(type:0 SQL语句,1 简单文本,2 富文本,3 高亮代码)
    /// </summary>
    public class DataLabel
    {
        //表名
        public static string currTableName = SiteConfig.TablePrefix + "data_label";

        /// <summary>
        /// 获得SQL标签的值
        /// </summary>
        public static string GetSqlValue(string sqlkey)
        {
            // Restricted to type 0, so a text label is never returned as SQL.
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "[value]", " and [type]=0 and [key]=" + SqlHelper.FieldFilter(sqlkey)));
        }

        /// <summary>
        /// 获得文本标签的值
        /// </summary>
        public static string GetKeyValue(string strkey)
        {
            // Any non-zero type matches, which covers all text kinds at once. If several labels
            // share the key, the first row returned wins.
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "[value]", " and [type]<>0 and [key]=" + SqlHelper.FieldFilter(strkey)));
        }

        private static Dictionary<string, object> ToValues(DataLabelInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("type", model.type);
            values.Add("title", model.title);
            values.Add("key", model.key);
            values.Add("value", model.value);
            // depth is stored and read back as a string.
            values.Add("depth", model.depth);
            return values;
        }

        public bool Add(DataLabelInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        public bool Update(DataLabelInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }

        public DataLabelInfo GetDataLabelInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            if (dr == null)
            {
                return null;
            }
            DataLabelInfo model = new DataLabelInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.type = DalHelper.ToInt(dr["type"]);
            model.title = DalHelper.ToStr(dr["title"]);
            model.key = DalHelper.ToStr(dr["key"]);
            model.value = DalHelper.ToStr(dr["value"]);
            model.depth = DalHelper.ToStr(dr["depth"]);
            return model;
        }

        public object GetSingle(string colName, string andWhereOrderBy) { return DalHelper.GetSingle(currTableName, colName, andWhereOrderBy); }
        public bool Exists(int id) { return Exists(" and [id]=" + id); }
        public bool Exists(string andWhere) { return DalHelper.GetCount(currTableName, andWhere) > 0; }
        public DataTable GetList(string andWhereOrderBy) { return DalHelper.GetList(currTableName, -1, "*", andWhereOrderBy); }
        /// <summary>
        /// A topCount of 0 or less lists every row.
        /// </summary>
        public DataTable GetList(int topCount, string andWhereOrderBy) { return DalHelper.GetList(currTableName, topCount, "*", andWhereOrderBy); }
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(currTableName, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }
        public int GetCount(string andWhere) { return DalHelper.GetCount(currTableName, andWhere); }
    }
}
