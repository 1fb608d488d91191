/*
 * Provides the helpers every table class here calls. Converters turn raw column values into int,
 * bool, DateTime or string, with fallbacks. Query builders append caller-supplied " and ..."
 * fragments after "where 1=1". Insert and Update turn a column-to-value map into a parameterized
 * statement. All statements run through DbHelper, and the bool methods report whether any row was
 * affected.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 数据层公用操作(参数化增改、取值转换)
    /// </summary>
    internal static class DalHelper
    {
        internal static int ToInt(object obj)
        {
            // Null, or text that does not parse as an integer, gives 0, so callers cannot tell a
            // missing row from a stored 0.
            int i = 0;
            if (obj != null) int.TryParse(obj.ToString(), out i);
            return i;
        }

        internal static bool ToBool(object obj)
        {
            // Only the exact texts "1" and "True" count as true; "true", "-1" and null all give
            // false.
            return obj != null && (obj.ToString() == "1" || obj.ToString() == "True");
        }

        internal static DateTime ToDate(object obj)
        {
            // Null gives the current time. Non-null text that fails to parse gives
            // DateTime.MinValue, because TryParse resets its out value on failure.
            DateTime d = DateTime.Now;
            if (obj != null) DateTime.TryParse(obj.ToString(), out d);
            return d;
        }

        internal static string ToStr(object obj)
        {
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 获得第一行某列的值(无记录时为null)
        /// </summary>
        internal static object GetSingle(string tableName, string colName, string andWhereOrderBy)
        {
            // The always-true "where 1=1" lets every fragment start with " and", and an empty
            // fragment still forms a valid statement. An Order By may follow the conditions.
            return DbHelper.GetSingle("select top 1 " + colName + " from " + tableName + " where 1=1 " + andWhereOrderBy);
        }

        /// <summary>
        /// 获得第一行(无记录时为null)
        /// </summary>
        internal static DataRow GetRow(string tableName, string andWhereOrderBy)
        {
            DataTable dt = DbHelper.GetDataTable("select top 1 * from " + tableName + " where 1=1 " + andWhereOrderBy);
            return (dt != null && dt.Rows.Count > 0) ? dt.Rows[0] : null;
        }

        internal static int GetCount(string tableName, string andWhere)
        {
            // An unreadable count becomes 0 through ToInt.
            return ToInt(DbHelper.GetSingle("select count(1) from " + tableName + " where 1=1 " + andWhere));
        }

        internal static DataTable GetList(string tableName, int topCount, string colNames, string andWhereOrderBy)
        {
            // A topCount of 0 or less omits the top clause, so the -1 that callers pass returns
            // all rows.
            return DbHelper.GetDataTable("select " + (topCount > 0 ? "top " + topCount : "") + " " + colNames + " from " + tableName + " where 1=1 " + andWhereOrderBy);
        }

        /// <summary>
        /// 获得分页记录
        /// </summary>
        internal static DataTable GetList(string tableName, int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            // The base select is built without ordering; orderBy goes separately to
            // SqlHelper.GetPagingString.
            string strSql = "select " + colNames + " from " + tableName + " where 1=1 " + andWhere;
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql, orderBy));
        }

        /// <summary>
        /// 参数化插入一条记录
        /// </summary>
        internal static bool Insert(string tableName, Dictionary<string, object> values)
        {
            StringBuilder cols = new StringBuilder();
            StringBuilder pars = new StringBuilder();
            List<DbParameter> list = new List<DbParameter>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                // Each key becomes a bracketed column and a parameter of the same name. For
                // example, keys title and grade give "([title],[grade]) values (@title,@grade)".
                cols.Append(",[" + kv.Key + "]");
                pars.Append(",@" + kv.Key);
                list.Add(ParamHelper.MakeParam("@" + kv.Key, kv.Value));
            }
            // TrimStart drops the leading comma left by the first append.
            string strSql = "insert into " + tableName + "(" + cols.ToString().TrimStart(',') + ") values (" + pars.ToString().TrimStart(',') + ")";
            return DbHelper.ExecuteSql(strSql, list.ToArray()) > 0;
        }

        /// <summary>
        /// 参数化修改记录
        /// </summary>
        internal static bool Update(string tableName, Dictionary<string, object> values, string andWhere)
        {
            StringBuilder sets = new StringBuilder();
            List<DbParameter> list = new List<DbParameter>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                sets.Append(",[" + kv.Key + "]=@" + kv.Key);
                list.Add(ParamHelper.MakeParam("@" + kv.Key, kv.Value));
            }
            string strSql = "update " + tableName + " set " + sets.ToString().TrimStart(',') + " where 1=1 " + andWhere;
            return DbHelper.ExecuteSql(strSql, list.ToArray()) > 0;
        }

        /// <summary>
        /// 修改部分字段(integer值按表达式写入，如 tip+1)
        /// </summary>
        internal static bool Update(string tableName, List<Model_Field> fields, string andWhere)
        {
            // An empty field list returns false without touching the database.
            if (fields.Count <= 0)
            {
                return false;
            }
            StringBuilder sets = new StringBuilder();
            List<DbParameter> list = new List<DbParameter>();
            foreach (Model_Field f in fields)
            {
                if (f.fieldType == "integer")
                {
                    // Integer fields are spliced in as expressions rather than bound as
                    // parameters. For example, name "tip" with value "tip+1" gives "[tip]=tip+1",
                    // and an empty value writes 0.
                    sets.Append(",[" + f.fieldName + "]=" + (string.IsNullOrEmpty(f.fieldValue) ? "0" : f.fieldValue));
                }
                else
                {
                    sets.Append(",[" + f.fieldName + "]=@" + f.fieldName);
                    // Non-integer values are bound as parameters named after the field.
                    list.Add(ParamHelper.MakeParam("@" + f.fieldName, f.fieldValue));
                }
            }
            string strSql = "update " + tableName + " set " + sets.ToString().TrimStart(',') + " where 1=1 " + andWhere;
            return DbHelper.ExecuteSql(strSql, list.ToArray()) > 0;
        }
    }
}
