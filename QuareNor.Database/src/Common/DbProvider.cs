/*
 * Maps the provider name in DbInfo.DbType to ADO.NET factories, connections, parameters and a
 * table-existence query. GetFactory keeps one factory per supported provider in static fields, and
 * CreateConnection and both MakeParam overloads build their objects from it. The typed Make*Param
 * helpers skip the factory and construct the provider's own parameter class, so they depend only
 * on the DbType string. Every switch matches the same exact, case-sensitive names, and a name
 * outside a switch yields null or an empty string.
 */
using System;
using QuareNor.Database;

namespace QuareNor.Database.Common
{
	/// <summary>
	/// 创建数据提供程序的工厂
	/// </summary>
	public abstract class DbProvider
	{
		/// <summary>
		/// Each factory is created on its first GetFactory request and then shared by every caller
		/// for the rest of the process.
		/// </summary>
		private static System.Data.Common.DbProviderFactory oleFactory;
		private static System.Data.Common.DbProviderFactory sqlFactory;
		private static System.Data.Common.DbProviderFactory oracleFactory;
		private static System.Data.Common.DbProviderFactory mysqlFactory;

		/// <summary>
		/// 获取数据工厂
		/// </summary>
		public static System.Data.Common.DbProviderFactory GetFactory(DbInfo dbinfo)
		{
			// Matching is exact, so "system.data.sqlclient" falls through to the null return.
			switch (dbinfo.DbType)
			{ 
				case "System.Data.SqlClient":
					if (sqlFactory == null)
					{
						// DbProviderFactories.GetFactory throws if the name is not registered; the
						// field then stays null and the next call tries again.
						sqlFactory = System.Data.Common.DbProviderFactories.GetFactory(dbinfo.DbType);
					}
					return sqlFactory; 
				case "System.Data.OleDb":
					if (oleFactory == null)
					{
						oleFactory = System.Data.Common.DbProviderFactories.GetFactory(dbinfo.DbType);
					}
					return oleFactory; 
				case "System.Data.OracleClient":
					if (oracleFactory == null)
					{
						oracleFactory = System.Data.Common.DbProviderFactories.GetFactory(dbinfo.DbType);
					}
					return oracleFactory;
				case "MySql.Data.MySqlClient":
					if (mysqlFactory == null)
					{
						// The MySQL factory is constructed directly instead of being looked up, so
						// it needs no provider registration, only the MySql.Data assembly.
						mysqlFactory = new MySql.Data.MySqlClient.MySqlClientFactory();
					}
					return mysqlFactory; 
			}
			// CreateConnection and MakeParam dereference this result, so an unsupported DbType
			// makes them throw NullReferenceException.
			return null;
		}

		/// <summary>
		/// 获取查询表是否存在的SQL语句
		/// </summary>
		public static string GetSearchTableSql(DbInfo dbinfo,string TableName)
		{
			// The SQL Server and OleDb queries each return one count: 0 when the table is absent,
			// otherwise a positive number; Oracle and every other provider get an empty string.
			switch (dbinfo.DbType)
			{
				case "System.Data.SqlClient":
					// For TableName "Users" this gives "...object_id(N'[Users]')...". The brackets
					// quote the name, and the IsUserTable check excludes views and system objects.
					return "select count(1) from sysobjects where id = object_id(N'[" + Safe.StringHelper.SqlFilter(TableName) + "]') and OBJECTPROPERTY(id, N'IsUserTable') = 1";
				case "System.Data.OleDb":
					//查询系统表需要相应的权限
					return "SELECT Count(1) AS Qty FROM MSysObjects WHERE name='" + Safe.StringHelper.SqlFilter(TableName) + "'"; 
				case "System.Data.OracleClient":
					return "";
			}
			return "";
		}
		/// <summary>
		/// 创建数据库连接
		/// </summary>
		public static System.Data.Common.DbConnection CreateConnection(DbInfo dbinfo)
		{
			// The connection is returned unopened; the caller opens and disposes it.
			System.Data.Common.DbConnection dbconn = GetFactory(dbinfo).CreateConnection();
			dbconn.ConnectionString = dbinfo.ConnectionString;
			return dbconn;
		}

		/// <summary>
		/// 根据当前数据提供程序为传入的参数名和值创建参数对象(null值为DBNull)
		/// </summary>
		public static System.Data.Common.DbParameter MakeParam(DbInfo dbinfo, string paraName, object objValue)
		{
			System.Data.Common.DbParameter dbParameter = GetFactory(dbinfo).CreateParameter();
			dbParameter.ParameterName = paraName;
			// ADO.NET sends SQL NULL only for DBNull.Value, so a C# null is converted before it is
			// assigned.
			dbParameter.Value = objValue ?? DBNull.Value;
			return dbParameter;
		}
		/// <summary>
		/// 根据当前数据提供程序为传入的参数名、类型和长度创建输出参数对象
		/// </summary>
		public static System.Data.Common.DbParameter MakeParam(DbInfo dbinfo, string paraName, System.Data.DbType dType, int dSize)
		{
			System.Data.Common.DbParameter dbParameter = GetFactory(dbinfo).CreateParameter();
			dbParameter.ParameterName = paraName;
			dbParameter.DbType = dType;
			dbParameter.Size = dSize;
			// Only the type, size and direction are set; the provider fills Value after the
			// command executes.
			dbParameter.Direction = System.Data.ParameterDirection.Output;
			return dbParameter;
		}
		/// <summary>
		/// 根据当前数据提供程序为传入的参数名创建文本参数对象信息
		/// </summary>
		public static System.Data.Common.DbParameter MakeTextParam(DbInfo dbinfo, string paraName)
		{
			// The typed helpers set no Value and return null for Oracle or an unknown provider, so
			// the caller must check the result and then assign the value.
			System.Data.Common.DbParameter dbParameter = null;

			switch (dbinfo.DbType)
			{ 
				case "System.Data.SqlClient" :
					// Each provider gets its own large Unicode or long text type: NText, VarWChar
					// or LongText.
					dbParameter = new System.Data.SqlClient.SqlParameter(paraName, System.Data.SqlDbType.NText);
					break; 
				case "System.Data.OleDb" :
					dbParameter = new System.Data.OleDb.OleDbParameter(paraName, System.Data.OleDb.OleDbType.VarWChar);
					break; 
				case "MySql.Data.MySqlClient":
					dbParameter = new MySql.Data.MySqlClient.MySqlParameter(paraName,MySql.Data.MySqlClient.MySqlDbType.LongText);
					break; 
			}

			return dbParameter;
		}
		/// <summary>
		/// 根据当前数据提供程序为传入的参数名创建整型参数对象信息
		/// </summary>
		public static System.Data.Common.DbParameter MakeIntParam(DbInfo dbinfo, string paraName)
		{
			System.Data.Common.DbParameter dbParameter = null;

			switch (dbinfo.DbType)
			{ 
				case "System.Data.SqlClient" :
					dbParameter = new System.Data.SqlClient.SqlParameter(paraName, System.Data.SqlDbType.Int);
					break; 
				case "System.Data.OleDb" :
					dbParameter = new System.Data.OleDb.OleDbParameter(paraName, System.Data.OleDb.OleDbType.Integer);
					break; 
				case "MySql.Data.MySqlClient":
					dbParameter = new MySql.Data.MySqlClient.MySqlParameter(paraName, MySql.Data.MySqlClient.MySqlDbType.Int32);
					break; 
			}

			return dbParameter;
		}
		/// <summary>
		/// 根据当前数据提供程序为传入的参数名和长度创建整型参数对象信息
		/// </summary>
		public static System.Data.Common.DbParameter MakeIntParam(DbInfo dbinfo, string paraName, int size)
		{
			System.Data.Common.DbParameter dbParameter = null;

			switch (dbinfo.DbType)
			{ 
				case "System.Data.SqlClient" :
					// Here the size is passed to the constructor, unlike the overload above, which
					// leaves Size at its default.
					dbParameter = new System.Data.SqlClient.SqlParameter(paraName, System.Data.SqlDbType.Int, size);
					break; 
				case "System.Data.OleDb" :
					dbParameter = new System.Data.OleDb.OleDbParameter(paraName, System.Data.OleDb.OleDbType.Integer, size);
					break; 
				case "MySql.Data.MySqlClient":
					dbParameter = new MySql.Data.MySqlClient.MySqlParameter(paraName,MySql.Data.MySqlClient.MySqlDbType.Int32, size);
					break; 
			}

			return dbParameter;
		}
		/// <summary>
		/// 根据当前数据库建立一个bool长整型参数。
		/// </summary>
		/// <param name="dbinfo"></param>
		/// <param name="paraName"></param>
		/// <returns></returns>
		public static System.Data.Common.DbParameter MakeBitParam(DbInfo dbinfo, string paraName)
		{
			System.Data.Common.DbParameter dbParameter = null;

			switch (dbinfo.DbType)
			{
				case "System.Data.SqlClient":
					// Every provider gets a size of 1 for this flag parameter.
					dbParameter = new System.Data.SqlClient.SqlParameter(paraName, System.Data.SqlDbType.Bit, 1);
					break;
				case "System.Data.OleDb":
					dbParameter = new System.Data.OleDb.OleDbParameter(paraName, System.Data.OleDb.OleDbType.BigInt, 1);
					break;
				case "MySql.Data.MySqlClient":
					dbParameter = new MySql.Data.MySqlClient.MySqlParameter(paraName, MySql.Data.MySqlClient.MySqlDbType.Bit, 1);
					break;
			}

			return dbParameter;
		}
		/// <summary>
		/// 根据当前数据提供程序为传入的参数名和长度创建字符参数对象信息
		/// </summary>
		public static System.Data.Common.DbParameter MakeCharParam(DbInfo dbinfo, string paraName, int size)
		{
			System.Data.Common.DbParameter dbParameter = null;

			switch (dbinfo.DbType)
			{ 
				case "System.Data.SqlClient" :
					// Only SQL Server and OleDb get a fixed-length type here; MySQL gets VarChar
					// of the same size.
					dbParameter = new System.Data.SqlClient.SqlParameter(paraName, System.Data.SqlDbType.Char, size);
					break; 
				case "System.Data.OleDb" :
					dbParameter = new System.Data.OleDb.OleDbParameter(paraName, System.Data.OleDb.OleDbType.WChar, size);
					break; 
				case "MySql.Data.MySqlClient":
					dbParameter = new MySql.Data.MySqlClient.MySqlParameter(paraName,MySql.Data.MySqlClient.MySqlDbType.VarChar, size);
					break; 
			}

			return dbParameter;
		}
		/// <summary>
		/// 根据当前数据提供程序为传入的参数名和长度创建可变长度的字符参数对象信息
		/// </summary>
		public static System.Data.Common.DbParameter MakeVarCharParam(DbInfo dbinfo, string paraName, int size)
		{
			System.Data.Common.DbParameter dbParameter = null;
            
			switch (dbinfo.DbType)
			{ 
				case "System.Data.SqlClient" :
					dbParameter = new System.Data.SqlClient.SqlParameter(paraName, System.Data.SqlDbType.VarChar, size);
					break; 
				case "System.Data.OleDb" :
					dbParameter = new System.Data.OleDb.OleDbParameter(paraName, System.Data.OleDb.OleDbType.VarWChar, size);
					break; 
				case "MySql.Data.MySqlClient":
					dbParameter = new MySql.Data.MySqlClient.MySqlParameter(paraName,MySql.Data.MySqlClient.MySqlDbType.VarChar, size);
					break; 
			}
			return dbParameter;
		}
		/// <summary>
		/// 根据当前数据提供程序为传入的参数名创建日期型参数对象信息
		/// </summary>
		public static System.Data.Common.DbParameter MakeDateTimeParam(DbInfo dbinfo, string paraName)
		{
			System.Data.Common.DbParameter dbParameter = null;
            
			switch (dbinfo.DbType)
			{ 
				case "System.Data.SqlClient" :
					// OleDb uses its Date type; the other two providers use DateTime.
					dbParameter = new System.Data.SqlClient.SqlParameter(paraName, System.Data.SqlDbType.DateTime);
					break; 
				case "System.Data.OleDb" :
					dbParameter = new System.Data.OleDb.OleDbParameter(paraName, System.Data.OleDb.OleDbType.Date);
					break; 
				case "MySql.Data.MySqlClient":
					dbParameter = new MySql.Data.MySqlClient.MySqlParameter(paraName, MySql.Data.MySqlClient.MySqlDbType.DateTime);
					break; 
			}

			return dbParameter;
		}
	}
}
