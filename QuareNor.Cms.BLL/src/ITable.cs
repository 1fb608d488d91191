/*
 * Exposes table-level database operations as static methods that forward each call unchanged to
 * the matching static method on DAL.ITable and return its result. Nothing is cached, filtered or
 * checked here, so behaviour on empty, null or invalid input is whatever the data layer does. The
 * methods fall into groups: raw SQL against an explicitly named database type and connection
 * string, existence and schema queries, creating and dropping article tables, and insert, update,
 * delete and query helpers that take a table name plus a condition fragment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 表操作类因使用DAL所有方法均为静态方法(业务逻辑层)
    /// </summary>
    public class ITable
    {
        /// <summary>
        /// Both names are forwarded unchanged, and the boolean result comes straight from the data
        /// layer.
        /// </summary>
        public static bool ReSetTable(string tabName, string idName)
        {
            return DAL.ITable.ReSetTable(tabName, idName);
        }
        /// <summary>
        /// This overload group takes the database type and connection string on each call, so it
        /// can target a database other than the one used by the table-name overloads further down.
        /// </summary>
        public static int ExecuteSql(string dbType, string dbConstring, string sqlString)
        {
            return DAL.ITable.ExecuteSql(dbType, dbConstring, sqlString);
        }

        public static bool ExistsTable(string tableName)
        {
            return DAL.ITable.ExistsTable(tableName);
        }
        /// <summary>
        /// colNameList is passed through as one string; nothing here splits or checks it.
        /// </summary>
        public static bool ExistsColumn(string tableName, string colNameList)
        {
            return DAL.ITable.ExistsColumn(tableName, colNameList);
        }

        /// <summary>
        /// This overload takes an explicit database type and connection string; compare
        /// GetDataTable(sqlString) below, which takes only the SQL.
        /// </summary>
        public static DataTable GetDataTable(string dbType, string dbConstring, string sqlString)
        {
            return DAL.ITable.GetDataTable(dbType, dbConstring, sqlString);
        }

        /// <summary>
        /// The reader is returned open and is not closed here, so the caller must dispose it.
        /// </summary>
        public static IDataReader GetReader(string dbType, string dbConstring, string sqlString)
        {
            return DAL.ITable.GetReader(dbType, dbConstring, sqlString);
        }

        public static object GetSingle(string dbType, string dbConstring, string sqlString)
        {
            return DAL.ITable.GetSingle(dbType, dbConstring, sqlString);
        }

        public static Dictionary<string, string[]> GetShemaTables()
        {
            return DAL.ITable.GetShemaTables();
        }


        /// <summary>
        /// sysModelId is forwarded as is; no model lookup happens in this layer.
        /// </summary>
        public static bool SqlClient_CreateArticleTable(int sysModelId)
        {
            return DAL.ITable.SqlClient_CreateArticleTable(sysModelId);
        }
        public static bool SqlClient_DropTable(string tabName)
        {
            return DAL.ITable.SqlClient_DropTable(tabName);
        }
        /// <summary>
        /// 操作表结构-修改表字段
        /// </summary>
        [Obsolete]
        public static bool SqlClient_ModifyTable(Type_FieldAction ftype, FieldInfo field)
        {
            // The method stays callable despite the Obsolete attribute, and it still forwards both
            // arguments to the data layer.
            return DAL.ITable.SqlClient_ModifyTable(ftype, field);
        }
        /// <summary>
        /// 一个事务执行多个Sql语句(支持INSERT, UPDATE 或 DELETE 语句)
        /// </summary>
        [Obsolete]
        public static bool SqlClient_ExecuteSqlList(List<string> sqlList)
        {
            return DAL.ITable.SqlClient_ExecuteSqlList(sqlList);
        }

        public static object ConvertToObject(Type type, string str)
        {
            return DAL.ITable.ConvertToObject(type, str);
        }
        /// <summary>
        /// The two Add overloads accept the column values either as a generic dictionary or as a
        /// Hashtable, and both forward the table name and the collection untouched.
        /// </summary>
        public static bool Add(string tableName, Dictionary<string, object> dictions)
        {
            return DAL.ITable.Add(tableName, dictions);
        }

        public static bool Add(string tableName, Hashtable hashtab)
        {
            return DAL.ITable.Add(tableName, hashtab);
        }

        /// <summary>
        /// andWhere is forwarded as raw text with no escaping here, so any values inside it must
        /// already be filtered by the caller.
        /// </summary>
        public static bool Update(string tableName, Dictionary<string, object> dictions, string andWhere)
        {
            return DAL.ITable.Update(tableName, dictions, andWhere);
        }
        public static bool Update(string tableName, Hashtable hashtab, string andWhere)
        {
            return DAL.ITable.Update(tableName, hashtab, andWhere);
        }

        /// <summary>
        /// Unlike Add and Update, this returns the data layer's int rather than a bool.
        /// </summary>
        public static int Delete(string tableName, string andWhere)
        {
            return DAL.ITable.Delete(tableName, andWhere);
        }


        public static string GetObjectString(string tableName, string colNames, string andWhereOrderBy)
        {
            return DAL.ITable.GetObjectString(tableName, colNames, andWhereOrderBy);
        }
        /// <summary>
        /// As with the other GetReader, the returned reader stays open for the caller to dispose.
        /// </summary>
        public static IDataReader GetReader(string tableName, int topCount, string colNames, string andWhereOrderBy)
        {
            return DAL.ITable.GetReader(tableName, topCount, colNames, andWhereOrderBy);
        }
        public static string[] GetArray(string tableName, string colNames, string andWhereOrderBy)
        {
            return DAL.ITable.GetArray(tableName, colNames, andWhereOrderBy);
        }

        public static DataTable GetDataTable(string sqlString)
        {
            return DAL.ITable.GetDataTable(sqlString);
        }
        public static DataTable GetList(string tableName, string colNames, int topCount, string andWhereOrderBy)
        {
            return DAL.ITable.GetList(tableName, colNames, topCount, andWhereOrderBy);
        }
        /// <summary>
        /// recordCount is an out parameter that the data layer fills alongside the page of rows.
        /// </summary>
        public static DataTable GetList(string tableName, int pageSize, int currPage, string colNames, string andWhere, string orderBy, out int recordCount)
        {
            return DAL.ITable.GetList(tableName, pageSize, currPage, colNames, andWhere, orderBy, out recordCount);
        }
        public static DataTable GetList(string tableName, int pageSize, int currPage, string colNames, string andWhere, string orderBy, string joinAsTableName, string joinColNames, string joinOn,
            out int recordCount)
        {
            return DAL.ITable.GetList(tableName, pageSize, currPage, colNames, andWhere, orderBy, joinAsTableName, joinColNames, joinOn, out recordCount);
        }
        /// <summary>
        /// This overload pages an arbitrary SQL string instead of a table name, and keeps orderBy
        /// separate from it.
        /// </summary>
        public static DataTable GetList(int pageSize, int currPage, string strSql, string orderBy, out int recordCount)
        {
            return DAL.ITable.GetList(pageSize, currPage, strSql, orderBy, out recordCount);
        }

        public static int GetCount(string tableName, string andWhereOrderBy)
        {
            return DAL.ITable.GetCount(tableName, andWhereOrderBy);
        }
        /// <summary>
        /// Takes several conditions at once and returns an array of counts from a single forwarded
        /// call.
        /// </summary>
        public static int[] GetCount(string tableName, string[] andWhereArr)
        {
            return DAL.ITable.GetCount(tableName, andWhereArr);
        }

    }
}
