/*
 * Routes the site's database calls to Complex.DbHelper, supplying a DbInfo built from
 * IConfig.DbType and IConfig.ConnectionString so callers pass only SQL and optional parameters. On
 * top of forwarding, it adds an existence test on a scalar result, batches of statements run on
 * one connection inside a transaction, and a table reset whose identity statement depends on the
 * configured database type. The string-list and parameter-list batch overloads both end in one
 * private method that owns the connection, the transaction and the error capture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using QuareNor.Safe;

namespace QuareNor.Database.Common.Simple
{
    /// <summary>
    /// 站点数据库的操作类(数据库类型与连接字符串取自IConfig)
    /// </summary>
    public abstract class DbHelper
    {
        /// <summary>
        /// 站点数据库信息(每次按当前配置生成)
        /// </summary>
        public static DbInfo dbinfo
        {
            // A new DbInfo on every read means a change to IConfig takes effect on the next call;
            // ReSetTable reads it twice and builds it twice.
            get { return new DbInfo(IConfig.DbType, IConfig.ConnectionString); }
        }

        /// <summary>
        /// 执行SQL语句,返回影响记录数
        /// </summary>
        public static int ExecuteSql(string sqlString)
        {
            return Complex.DbHelper.ExecuteSql(dbinfo, sqlString, null);
        }

        /// <summary>
        /// 执行带参数的SQL语句,返回影响记录数
        /// </summary>
        public static int ExecuteSql(string sqlString, DbParameter[] parms)
        {
            return Complex.DbHelper.ExecuteSql(dbinfo, sqlString, parms);
        }

        /// <summary>
        /// 执行查询,返回DataTable
        /// </summary>
        public static DataTable GetDataTable(string sqlString)
        {
            return Complex.DbHelper.GetDataTable(dbinfo, sqlString);
        }

        /// <summary>
        /// 执行查询,返回第一行第一列(无记录或为空时返回null)
        /// </summary>
        public static object GetSingle(string sqlString)
        {
            return Complex.DbHelper.GetSingle(dbinfo, sqlString, null);
        }

        /// <summary>
        /// 记录是否存在(第一行第一列不为空且不为0)
        /// </summary>
        public static bool Exists(string sqlString)
        {
            return Exists(sqlString, null);
        }

        /// <summary>
        /// 记录是否存在(第一行第一列不为空且不为0)
        /// </summary>
        public static bool Exists(string sqlString, DbParameter[] parms)
        {
            object obj = Complex.DbHelper.GetSingle(dbinfo, sqlString, parms);
            // Any non-null scalar whose text is not exactly "0" counts as existing: a count of 0
            // gives false, a count of 3 gives true, and a NULL or missing row gives false because
            // GetSingle maps both to null.
            return obj != null && obj.ToString() != "0";
        }

        /// <summary>
        /// 执行查询,返回IDataReader(关闭IDataReader时关闭连接)
        /// </summary>
        public static IDataReader ExecuteReader(string sqlString)
        {
            return Complex.DbHelper.GetDataReader(dbinfo, sqlString);
        }

        /// <summary>
        /// 执行查询,返回IDataReader(同ExecuteReader)
        /// </summary>
        public static IDataReader GetDataReader(string sqlString)
        {
            return Complex.DbHelper.GetDataReader(dbinfo, sqlString);
        }

        /// <summary>
        /// 在一个事务中执行多条SQL语句,返回执行的语句数(出错回滚,返回0)
        /// </summary>
        public static int ExecuteSqlTran(List<string> sqlList)
        {
            string errorInfo;
            return ExecuteSqlTran(sqlList, out errorInfo);
        }

        /// <summary>
        /// 在一个事务中执行多条SQL语句,返回执行的语句数(出错回滚,返回0,errorInfo为错误信息)
        /// </summary>
        public static int ExecuteSqlTran(List<string> sqlList, out string errorInfo)
        {
            // Each plain statement becomes a DbParamInfo with no parameters, so both batch forms
            // share the same transactional loop.
            return ExecuteSqlTran(sqlList.ConvertAll(sql => new DbParamInfo(sql, null)), out errorInfo);
        }

        /// <summary>
        /// 在一个事务中执行多条带参数的SQL语句,返回执行的语句数(出错回滚,返回0)
        /// </summary>
        public static int ExecuteSqlTran(List<DbParamInfo> list)
        {
            string errorInfo;
            return ExecuteSqlTran(list, out errorInfo);
        }

        private static int ExecuteSqlTran(List<DbParamInfo> list, out string errorInfo)
        {
            errorInfo = "";
            // Opening the connection is outside the try, so a connection failure propagates as an
            // exception instead of returning 0.
            using (DbConnection conn = DbProvider.CreateConnection(dbinfo))
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                DbCommand cmd = conn.CreateCommand();
                cmd.Transaction = tran;
                try
                {
                    foreach (DbParamInfo dpi in list)
                    {
                        // One command is reused for every statement, so the previous statement's
                        // parameters are cleared before the next one's are attached.
                        cmd.Parameters.Clear();
                        cmd.CommandText = dpi.SqlString;
                        if (dpi.ParameterArray != null)
                        {
                            cmd.Parameters.AddRange(dpi.ParameterArray);
                        }
                        cmd.ExecuteNonQuery();
                    }
                    cmd.Parameters.Clear();
                    tran.Commit();
                    // An empty list commits nothing and also returns 0, the same value a
                    // rolled-back batch returns.
                    return list.Count;
                }
                catch (Exception ex)
                {
                    // A failing statement rolls back every earlier one in the batch, and its
                    // message is passed out through errorInfo.
                    tran.Rollback();
                    errorInfo = ex.Message;
                    return 0;
                }
            }
        }

        /// <summary>
        /// 重置表:清空数据并使自增列从1开始
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="idName">自增列名</param>
        public static bool ReSetTable(string tableName, string idName)
        {
            List<string> sqlList = new List<string>();
            sqlList.Add("delete from " + tableName);
            // For System.Data.OleDb the counter column is redefined to start at 1; every other
            // type gets a dbcc checkident reseed to 0, and both run in one transaction with the
            // delete.
            switch (dbinfo.DbType)
            {
                case "System.Data.OleDb":
                    sqlList.Add(string.Format("alter table [{0}] alter column {1} counter(1,1)", tableName, idName));
                    break;
                default:
                    sqlList.Add(string.Format("dbcc checkident({0},reseed,0)", tableName));
                    break;
            }
            // Two statements are queued, so a committed batch returns 2 and the method returns
            // true, while a rollback gives 0 and false.
            return ExecuteSqlTran(sqlList) > 0;
        }
    }
}
