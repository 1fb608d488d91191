/*
 * Builds parameterized insert and update statements from a dictionary of column names and values
 * and runs them through the site DbHelper; also turns strings into values of a given type. Each
 * key becomes both a bracketed column name and an @-prefixed parameter name, and its value goes
 * through ParamHelper.MakeParam.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using QuareNor.Database.Common.Simple;

namespace QuareNor.Database.Common
{
    /// <summary>
    /// 按字段字典操作站点数据表(参数化)
    /// </summary>
    public abstract class Tables
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="dictions">字段名与值</param>
        public static bool Add(string tableName, Dictionary<string, object> dictions)
        {
            StringBuilder cols = new StringBuilder();
            StringBuilder pars = new StringBuilder();
            List<DbParameter> list = new List<DbParameter>();
            foreach (KeyValuePair<string, object> kv in dictions)
            {
                cols.Append(",[" + kv.Key + "]");
                pars.Append(",@" + kv.Key);
                list.Add(ParamHelper.MakeParam("@" + kv.Key, kv.Value));
            }
            // Every fragment starts with a comma and ToString(1, Length - 1) drops the first one,
            // so {name, age} gives "insert into T ([name],[age]) values (@name,@age)"; an empty
            // dictionary leaves the builder empty and that call throws.
            return DbHelper.ExecuteSql("insert into " + tableName + " (" + cols.ToString(1, cols.Length - 1) + ") values (" + pars.ToString(1, pars.Length - 1) + ")", list.ToArray()) > 0;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="dictions">字段名与值</param>
        /// <param name="andWhere">条件 如：and id=1</param>
        public static bool Update(string tableName, Dictionary<string, object> dictions, string andWhere)
        {
            StringBuilder sets = new StringBuilder();
            List<DbParameter> list = new List<DbParameter>();
            foreach (KeyValuePair<string, object> kv in dictions)
            {
                sets.Append(",[" + kv.Key + "]=@" + kv.Key);
                list.Add(ParamHelper.MakeParam("@" + kv.Key, kv.Value));
            }
            // With an empty andWhere only "where 1=1" remains and every row in the table is
            // updated; true means at least one row changed.
            return DbHelper.ExecuteSql("update " + tableName + " set " + sets.ToString(1, sets.Length - 1) + " where 1=1 " + andWhere, list.ToArray()) > 0;
        }

        /// <summary>
        /// 根据类型，将字符串转为对应的对象(非数值、布尔、字符、日期类型返回原字符串)
        /// </summary>
        public static object ConvertToObject(Type type, string str)
        {
            if (type.IsPrimitive || type == typeof(decimal) || type == typeof(DateTime))
            {
                // IsPrimitive covers bool, char and the numeric types, so typeof(int) with "42"
                // gives a boxed 42; conversion uses the current culture, and text that cannot be
                // parsed throws.
                return Convert.ChangeType(str, type);
            }
            return str;
        }
    }
}
