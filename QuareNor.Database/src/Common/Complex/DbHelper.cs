/*
 * Runs SQL against the database described by a DbInfo, building each command on a new connection
 * from DbProvider. Every method opens and releases its own connection, so calls share no state.
 * ExecuteSql and GetSingle dispose the connection before returning, GetDataTable lets the data
 * adapter open and close it, and GetDataReader hands the open connection to the returned reader.
 * The parameterized overloads are internal and are called by the site-level DbHelper.
 */
using System;
using System.Data;
using System.Data.Common;

namespace QuareNor.Database.Common.Complex
{
    /// <summary>
    /// 指定数据库的操作类(连接由DbProvider按DbInfo创建)
    /// </summary>
    public abstract class DbHelper
    {
        /// <summary>
        /// 创建命令(连接未打开)
        /// </summary>
        private static DbCommand CreateCommand(DbInfo dbinfo, string sqlString, DbParameter[] parms)
        {
            // The connection is created here but not opened; the calling method opens it and is
            // responsible for disposing it, as the using on cmd.Connection in the callers shows.
            DbCommand cmd = DbProvider.CreateConnection(dbinfo).CreateCommand();
            cmd.CommandText = sqlString;
            if (parms != null)
            {
                cmd.Parameters.AddRange(parms);
            }
            return cmd;
        }

        /// <summary>
        /// 执行SQL语句,返回影响记录数
        /// </summary>
        public static int ExecuteSql(DbInfo dbinfo, string sqlString)
        {
            return ExecuteSql(dbinfo, sqlString, null);
        }

        internal static int ExecuteSql(DbInfo dbinfo, string sqlString, DbParameter[] parms)
        {
            using (DbCommand cmd = CreateCommand(dbinfo, sqlString, parms))
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                int rows = cmd.ExecuteNonQuery();
                // Clearing detaches the caller's DbParameter objects from this command, so the
                // same objects can be added to another command; providers such as SqlClient refuse
                // a parameter that still belongs to a collection.
                cmd.Parameters.Clear();
                return rows;
            }
        }

        /// <summary>
        /// 执行查询,返回第一行第一列(无记录或为空时返回null)
        /// </summary>
        public static object GetSingle(DbInfo dbinfo, string sqlString)
        {
            return GetSingle(dbinfo, sqlString, null);
        }

        internal static object GetSingle(DbInfo dbinfo, string sqlString, DbParameter[] parms)
        {
            using (DbCommand cmd = CreateCommand(dbinfo, sqlString, parms))
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                object obj = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                // ExecuteScalar gives null when the query returns no row and DBNull.Value when the
                // first column is NULL; both come back as null, so callers only test for null.
                return (obj == null || obj == DBNull.Value) ? null : obj;
            }
        }

        /// <summary>
        /// 执行查询,返回DataTable
        /// </summary>
        public static DataTable GetDataTable(DbInfo dbinfo, string sqlString)
        {
            DataTable dt = new DataTable();
            using (DbCommand cmd = CreateCommand(dbinfo, sqlString, null))
            using (cmd.Connection)
            using (DbDataAdapter da = DbProvider.GetFactory(dbinfo).CreateDataAdapter())
            {
                da.SelectCommand = cmd;
                // Fill opens the closed connection itself and closes it again afterwards; a query
                // with no rows leaves dt empty.
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// 执行查询,返回IDataReader(关闭IDataReader时关闭连接)
        /// </summary>
        public static IDataReader GetDataReader(DbInfo dbinfo, string sqlString)
        {
            DbCommand cmd = CreateCommand(dbinfo, sqlString, null);
            try
            {
                cmd.Connection.Open();
                // CloseConnection ties the connection to the reader, so the caller must close or
                // dispose the reader or the connection stays open; if opening or executing fails,
                // the catch closes the connection and rethrows the original exception.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                cmd.Connection.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行查询,返回IDataReader(同GetDataReader)
        /// </summary>
        public static IDataReader GetReader(DbInfo dbinfo, string sqlString)
        {
            return GetDataReader(dbinfo, sqlString);
        }
    }
}
