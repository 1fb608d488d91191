/*
 * Static helpers that build SQL text from a table name, column lists and caller-written condition
 * fragments, then run it through DbHelper on the configured connection. The four-argument
 * ExecuteSql, GetDataTable, GetReader and GetSingle overloads instead build a DbInfo from a
 * provider name and connection string passed in. Many methods branch on SiteConfig.IsAccess,
 * choosing Access system objects or SQL Server ones such as sysobjects, syscolumns and dbcc.
 * Condition strings are appended after "where 1=1", so callers write them beginning with "and", or
 * leave them empty to match every row. Readers handed out by GetReader stay open until the caller
 * closes them, as GetArray and the array GetCount do.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common.Simple;
using QuareNor.Database;
using QuareNor.Safe;
using QuareNor.Common;
using SqlHelper = QuareNor.Cms.Custom.SqlHelper;

namespace QuareNor.Cms.Core
{
  /// <summary>
  /// 表操作类
  /// </summary>
  public class BaseTable
  {

    #region  表基础操作
    /// <summary>
    /// 重置表
    /// </summary>
    /// <param name="tableName">表名</param>
    /// <param name="idName">自增列名</param>
    /// <returns></returns>
    public static bool ReSetTable(string tableName, string idName)
    {
      // The identity counter is reset only when rows were actually removed, so an already empty
      // table affects zero rows and the method returns false without reseeding.
      if (DbHelper.ExecuteSql("delete from " + tableName) > 0)
      {
        if (SiteConfig.IsAccess)
        {
          // In Access, redefining the column as counter(1,1) restarts numbering at 1 with step 1;
          // the result depends on the affected-row count this statement reports.
          return DbHelper.ExecuteSql(string.Format("alter table [{0}] alter column {1} counter(1,1)", tableName, SqlHelper.StrFilter(idName))) > 0;
        }
        else
        {
          // On SQL Server, reseeding a table that has held rows to 0 makes the next insert receive
          // 1; the statement's result is ignored and true is returned.
          DbHelper.ExecuteSql(string.Format("dbcc checkident({0},reseed,0)", tableName));
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// 表是否存在
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    public static bool ExistsTable(string tableName)
    {
      if (SiteConfig.IsAccess)
      {
        // The name is concatenated with no quotes added, so the argument must already be a
        // complete SQL string literal for the comparison to parse.
        return DbHelper.Exists("SELECT Count(1) AS Qty FROM MSysObjects WHERE name=" + tableName + "");
      }
      // Here too the argument follows N directly, so it must arrive as a quoted literal; the
      // OBJECTPROPERTY test excludes views and other non-table objects.
      return DbHelper.Exists("select count(1) from sysobjects where id = object_id(N" + tableName + ") and OBJECTPROPERTY(id, N'IsUserTable') = 1");
    }

    /// <summary>
    /// 列是否存在
    /// </summary>
    /// <param name="tableName">表</param>
    /// <param name="colNameList">多个列名逗号分隔</param>
    /// <returns></returns>
    public static bool ExistsColumn(string tableName, string colNameList)
    {
      // An empty list means nothing to check and yields false, not true.
      if (colNameList == "")
      {
        return false;
      }
      if (SiteConfig.IsAccess)
      {
        StringBuilder strSql = new StringBuilder();
        // The condition 1=0 returns no rows, but the DataTable still carries the column schema,
        // which is all the check needs.
        strSql.Append("select top 1 * from  [" + tableName + "] where 1=0");
        DataTable dt = DbHelper.GetDataTable(strSql.ToString());
        if (dt == null)
        {
          return false;
        }
        // Every listed name must exist; the first missing one returns false. Names are not
        // trimmed, so "title, hits" looks for a column called " hits".
        foreach (string colName in colNameList.Split(','))
        {
          if (!dt.Columns.Contains(colName))
          {
            return false;
          }
        }
        return true;
      }
      // The comma list becomes an IN list, e.g. "title,hits" gives in ('title','hits'); the query
      // counts how many listed names match instead of testing each one as the Access branch does.
      return DbHelper.Exists("select count(1) from syscolumns where [id]=object_id(" + tableName + ") and [name] in ('" + SqlHelper.FieldFilter(colNameList.Replace(",", "','")) + "')");
    }

    /// <summary>
    /// 获取数据表中的所有表和每个表中的列名　 Dicitonary<表名,表字段数组>
    /// </summary>
    /// <returns></returns>
    public static Dictionary<string, string[]> GetShemaTables()
    {
      // Maps each table name to its column names in schema order; Add throws if the same table
      // name is reported twice.
      Dictionary<string, string[]> myTableDictionary = new Dictionary<string, string[]>();
      DataTable dt = null;
      int tableNameIndex = 0;
      int rowsCount = 0;
      // The branch is chosen by provider name; any provider other than OleDb or SqlClient goes
      // through DbHelper with SQL Server system tables.
      switch (IConfig.DbType)
      {
        case "System.Data.OleDb":
          OleDbConnection conn = new OleDbConnection();
          conn.ConnectionString = IConfig.ConnectionString;
          conn.Open();
          // The restriction array is catalog, schema, table, type; "TABLE" restricts the list to
          // ordinary tables.
          dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
          tableNameIndex = dt.Columns.IndexOf("TABLE_NAME");
          rowsCount = dt.Rows.Count;
          for (int i = 0; i < rowsCount; i++)
          {
            DataRow dr = dt.Rows[i];
            string tableName = dr.ItemArray.GetValue(tableNameIndex).ToString();
            // One schema query per table, restricted by putting the table name in the third
            // restriction slot.
            DataTable dtCols = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, tableName, null });
            int colsCount = dtCols.Rows.Count;
            string[] mystrArray = new string[colsCount];
            int colIndex = dtCols.Columns.IndexOf("COLUMN_NAME");
            for (int j = 0; j < colsCount; j++)
            {
              DataRow drCol = dtCols.Rows[j];
              mystrArray[j] = drCol.ItemArray.GetValue(colIndex).ToString();
            }
            myTableDictionary.Add(tableName, mystrArray);
          }
          conn.Close();
          conn.Dispose();
          conn = null;
          break;
        case "System.Data.SqlClient":
          SqlConnection conn2 = new SqlConnection();
          conn2.ConnectionString = IConfig.ConnectionString;
          conn2.Open();
          // Tables and all columns are fetched once, then each table's columns are filtered in
          // memory rather than queried per table as in the OleDb branch.
          dt = conn2.GetSchema("Tables");
          DataTable dtColumns = conn2.GetSchema("Columns");
          int columnIndex = dtColumns.Columns.IndexOf("COLUMN_NAME");
          tableNameIndex = dt.Columns.IndexOf("TABLE_NAME");
          rowsCount = dt.Rows.Count;
          for (int i = 0; i < rowsCount; i++)
          {
            DataRow dr = dt.Rows[i];
            string tableName = dr.ItemArray.GetValue(tableNameIndex).ToString();
            // Columns are matched by table name alone, so same-named tables in different schemas
            // would have their columns merged.
            DataRow[] drCols = dtColumns.Select("TABLE_NAME='" + tableName + "'");
            int colsCount = drCols.Length;
            string[] mystrArray = new string[colsCount];
            for (int j = 0; j < colsCount; j++)
            {
              DataRow drCol = drCols[j];
              mystrArray[j] = drCol.ItemArray.GetValue(columnIndex).ToString();
            }
            myTableDictionary.Add(tableName, mystrArray);
          }
          conn2.Close();
          conn2.Dispose();
          conn2 = null;
          break;
        default:
          // The database name qualifies SysObjects; XType 'U' limits the list to user tables,
          // returned in name order.
          string sqlTableStructure = "SELECT Name FROM " + IConfig.DbName + "..SysObjects Where XType='U' ORDER BY Name "; //SqlServer
          dt = DbHelper.GetDataTable(sqlTableStructure);
          rowsCount = dt.Rows.Count;
          for (int i = 0; i < rowsCount; i++)
          {
            string tableName = dt.Rows[i]["Name"].ToString();

            // Single quotes are doubled so the name can sit inside a SQL string literal for
            // Object_Id.
            string sqlTableStructure2 = "SELECT Name FROM SysColumns WHERE id=Object_Id('" + tableName.Replace("'", "''") + "')";
            DataTable dt2 = DbHelper.GetDataTable(sqlTableStructure2);
            int colCount = dt2.Rows.Count;
            string[] mystrArray = new string[colCount];
            for (int j = 0; j < colCount; j++)
            {
              mystrArray[j] = dt2.Rows[j]["Name"].ToString();
            }
            myTableDictionary.Add(tableName, mystrArray);
          }
          break;
      }
      return myTableDictionary;
    }

    /// <summary>
    /// 删除表
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    public static bool DropTable(string tableName)
    {
      // Dropping is done with a SQL Server script, so Access is rejected before anything runs.
      if (SiteConfig.IsAccess)
        throw (new Exception("Access数据库不能使用用脚本"));

      List<string> mylist = new List<string>();
      // The script checks existence first, so a missing table does not raise a database error;
      // true is returned only when ExecuteSqlTran returns a positive number.
      mylist.Add(GetDropTableSql(tableName));
      return DbHelper.ExecuteSqlTran(mylist) > 0;
    }

    /// <summary>
    /// 通过数据库连接执行相关的Sql
    /// </summary>
    /// <param name="sqlList"></param>
    /// <returns></returns>
    public static bool ExecuteSqlList(List<string> sqlList)
    {
      if (SiteConfig.IsAccess)
        throw (new Exception("Access数据库不能使用用脚本"));

      // The whole list goes to ExecuteSqlTran in one call; true only for a positive return value.
      return DbHelper.ExecuteSqlTran(sqlList) > 0;
    }

    /// <summary>
    /// 删除表的Sql
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    private static string GetDropTableSql(string tableName)
    {
      if (SiteConfig.IsAccess)
        throw (new Exception("Access数据库不能使用用脚本"));

      // The existence check and the drop both use the dbo schema, so a table under another schema
      // is left alone.
      return @"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[" + tableName + @"]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
                    drop table [dbo].[" + tableName + "]";
    }

    /// <summary>
    /// 清空表的Sql
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    private static string GetDeleteTableSql(string tableName)
    {
      if (SiteConfig.IsAccess)
        throw (new Exception("Access数据库不能使用用脚本"));

      // Same existence guard, but a delete keeps the table structure and its current identity
      // value.
      return @"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[" + tableName + @"]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
                    delete from [dbo].[" + tableName + "]";
    }
    #endregion

    #region ExecuteSql
    /// <summary>
    /// 执行SQL语句,返回影响记录数
    /// </summary>
    /// <param name="dbType">dbType</param>
    /// <param name="dbConstring">dbConstring</param>
    /// <param name="sqlString">sql语句</param>
    /// <returns>影响记录数</returns>
    public static int ExecuteSql(string dbType, string dbConstring, string sqlString)
    {
      // Unlike the rest of the class, these overloads connect with the given provider type and
      // connection string rather than the configured one.
      DbInfo mydbInfo = new DbInfo(dbType, dbConstring);
      return QuareNor.Database.Common.Complex.DbHelper.ExecuteSql(mydbInfo, sqlString);
    }

    /// <summary>
    /// 检查是否能够正常连接数据库并返回数据表
    /// </summary>
    /// <param name="dbType">数据库类型</param>
    /// <param name="dbConstring">连接字符串</param>
    /// <param name="sqlString">检测使用的SQL</param>
    /// <returns></returns>
    public static DataTable GetDataTable(string dbType, string dbConstring, string sqlString)
    {
      DbInfo myDbInfo = new DbInfo(dbType, dbConstring);
      return QuareNor.Database.Common.Complex.DbHelper.GetDataTable(myDbInfo, sqlString);
    }

    /// <summary>
    /// 获取数据库连接IDataReader
    /// </summary>
    /// <param name="dbType">数据库类型</param>
    /// <param name="dbConstring">连接字符串</param>
    /// <param name="sqlString">检测使用的SQL</param>
    /// <returns></returns>
    public static IDataReader GetReader(string dbType, string dbConstring, string sqlString)
    {
      QuareNor.Database.DbInfo mydbFactoryInfo = new QuareNor.Database.DbInfo(dbType, dbConstring);
      // The returned reader is not closed here; the caller owns it.
      return QuareNor.Database.Common.Complex.DbHelper.GetDataReader(mydbFactoryInfo, sqlString);
    }

    /// <summary>
    /// 执行查询语句检查是否连接正常
    /// </summary>
    /// <param name="dbType">数据库类型</param>
    /// <param name="dbConstring">连接字符串</param>
    /// <param name="sqlString">检测使用的SQL</param>
    /// <returns></returns>
    public static object GetSingle(string dbType, string dbConstring, string sqlString)
    {
      QuareNor.Database.DbInfo mydbFactoryInfo = new QuareNor.Database.DbInfo(dbType, dbConstring);
      return QuareNor.Database.Common.Complex.DbHelper.GetSingle(mydbFactoryInfo, sqlString);
    }
    #endregion

    #region  封装通用处理程序
    /// <summary>
    /// 添加一条记录
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="dictions"></param>
    /// <returns></returns>
    public static bool Insert(string tableName, Dictionary<string, object> dictions)
    {
      // b marks the first key so that no leading comma is written in either list.
      bool b = true;
      StringBuilder sb = new StringBuilder();
      StringBuilder sb2 = new StringBuilder();
      List<DbParameter> dbParamterList = new List<DbParameter>();

      // Keys Title and Hits give "insert into T ([Title],[Hits]) values (@Title,@Hits)", with one
      // parameter per key in dictionary order.
      sb.Append("insert into " + tableName + " (");

      foreach (KeyValuePair<string,object> kvp1 in dictions)
      {   
        if(b)
        {
          sb.Append("[" + kvp1.Key + "]");
          sb2.Append("@" + kvp1.Key);
          b = false;
        }
        else
        {
          sb.Append(",[" + kvp1.Key + "]");
          sb2.Append(",@" + kvp1.Key);
        }
        // Each key is used both as a column name and as a parameter name, so keys must be valid
        // identifiers. DateTime values are sent as their ToString text, which follows the current
        // culture.
        DbParameter param = ParamHelper.MakeParam("@" + kvp1.Key, kvp1.Value is DateTime ? kvp1.Value.ToString() : kvp1.Value);
        dbParamterList.Add(param);
      }
      sb.Append(")");
      sb.Append(" values (");
      sb.Append(sb2.ToString());
      sb.Append(")");

      // True when at least one row was inserted.
      return DbHelper.ExecuteSql(sb.ToString(), dbParamterList.ToArray()) > 0;
    }

    /// <summary>
    /// 按条件更新数据
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="dictions"></param>
    /// <param name="andWhere"></param>
    /// <returns></returns>
    public static bool Update(string tableName, Dictionary<string, object> dictions, string andWhere)
    {
      bool b = true;
      StringBuilder sb = new StringBuilder();
      List<DbParameter> dbParamterList = new List<DbParameter>();
      // Keys Title and Hits with andWhere " and id=5" give "update T set
      // [Title]=@Title,[Hits]=@Hits where 1=1  and id=5".
      sb.Append("update " + tableName + " set ");

      foreach(KeyValuePair<string, object> kvp1 in dictions)
      {
        if (b)
        {
          sb.Append("[" + kvp1.Key + "]=@" + kvp1.Key);
          b = false;
        }
        else
        {
          sb.Append(",[" + kvp1.Key + "]=@" + kvp1.Key);
        }
        DbParameter param = ParamHelper.MakeParam("@" + kvp1.Key, kvp1.Value is DateTime ? kvp1.Value.ToString() : kvp1.Value);
        dbParamterList.Add(param);
      }
      // An empty andWhere leaves only 1=1, so every row is updated.
      sb.Append(" where 1=1 " + andWhere);
      return DbHelper.ExecuteSql(sb.ToString(), dbParamterList.ToArray()) > 0;
    }

    /// <summary>
    /// 按条件删除数据
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="andWhere"></param>
    /// <returns></returns>
    public static int Delete(string tableName, string andWhere)
    {
      StringBuilder strSql = new StringBuilder();
      // Returns the affected count rather than a bool; an empty andWhere deletes every row.
      strSql.Append("delete from [" + tableName + "] ");
      strSql.Append(" where 1=1 " + andWhere);
      return DbHelper.ExecuteSql(strSql.ToString());
    }
    #endregion

    #region  封装通用查询方法
    /// <summary>
    /// 获取IDataReader
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="topCount"></param>
    /// <param name="colNames"></param>
    /// <param name="andWhereOrderBy"></param>
    /// <returns></returns>
    public static IDataReader GetReader(string tableName, int topCount, string colNames, string andWhereOrderBy)
    {
      StringBuilder strSql = new StringBuilder();
      // SqlHelper supplies the row-limit text placed before the column list and after the
      // condition/order fragment, so both pieces are needed for topCount to take effect.
      strSql.Append("select " + SqlHelper.GetTopStartCondition(topCount) + " " + colNames + " from " + tableName + "  where 1=1 " + andWhereOrderBy + SqlHelper.GetTopEndCondition(topCount));
      return DbHelper.GetDataReader(strSql.ToString());
    }

    /// <summary>
    /// 获得对象字段值
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="colName">字段名</param>
    /// <param name="andWhereOrderBy"></param>
    /// <returns></returns>
    public static string GetObjectString(string tableName, string colName, string andWhereOrderBy)
    {
      // The table name is joined into the format string before formatting, while the column fills
      // {0} and the condition plus limit end piece fill {1}.
      string mysql = string.Format("select " + SqlHelper.GetTopStartCondition(1) + " [{0}] from [" + tableName + "] where 1=1 {1}", colName, andWhereOrderBy + SqlHelper.GetTopEndCondition(1));
      object o = DbHelper.GetSingle(mysql);
      // A null result becomes an empty string.
      return o == null ? "" : o.ToString();
    }

    /// <summary>
    /// 获得数组，只返回第一行
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="colNames"></param>
    /// <param name="andWhereOrderBy"></param>
    /// <returns></returns>
    public static string[] GetArray(string tableName, string colNames, string andWhereOrderBy)
    {
      string[] myReturnStrArray;
      // Brackets are stripped so the names can index the reader, e.g. "[id],[title]" gives
      // {"id","title"}.
      string[] strArr = colNames.Replace("[", "").Replace("]", "").Split(',');
      int myNullCount = strArr.Length;
      if (myNullCount == 0)
      {
        return null;
      }
      bool isget = false;
      myReturnStrArray = new string[myNullCount];
      // Only the first matching row is read, with the limit set to 1.
      IDataReader dr = GetReader(tableName, 1, colNames, andWhereOrderBy);

      if (dr != null)
      {
        if (dr.Read())
        {
          isget = true;
          for (int i = 0; i < myNullCount; i++)
          {
            // Values are looked up by name in the order given in colNames, so each name must match
            // a result column exactly.
            myReturnStrArray[i] = dr[strArr[i]].ToString();
          }
        }
        dr.Close();
      }
      // Null when no row matched; otherwise one string per requested column.
      return isget ? myReturnStrArray : null;
    }

    /// <summary>
    /// 执行查询并返回数据表
    /// </summary>
    /// <param name="sqlString"></param>
    /// <returns></returns>
    public static DataTable GetDataTable(string sqlString)
    {
      return DbHelper.GetDataTable(sqlString);
    }

    /// <summary>
    /// 获得列表
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="colNames"></param>
    /// <param name="topCount"></param>
    /// <param name="andWhereOrderBy"></param>
    /// <returns></returns>
    public static DataTable GetList(string tableName, string colNames, int topCount, string andWhereOrderBy)
    {
      // {0} and {3} take the row-limit pieces; {2} is the condition and order text written by the
      // caller.
      string mysql = @"select {0} {1} from [" + tableName + "] where 1=1 {2} {3}";
      return DbHelper.GetDataTable(string.Format(mysql, SqlHelper.GetTopStartCondition(topCount), colNames, andWhereOrderBy, SqlHelper.GetTopEndCondition(topCount)));
    }

    /// <summary>
    /// 获取数据列表(分页效果)
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="pageSize"></param>
    /// <param name="currPage">当前页码</param>
    /// <param name="colNames"></param>
    /// <param name="andWhere"></param>
    /// <param name="orderBy">如id desc</param>
    /// <param name="recordCount">总记录数</param>
    /// <returns></returns>
    public static DataTable GetList(string tableName, int pageSize, int currPage, string colNames, string andWhere, string orderBy, out int recordCount)
    {
      StringBuilder strSql = new StringBuilder();
      // The base query has no ordering; orderBy is passed separately so GetPagingString can apply
      // it while cutting out the requested page.
      strSql.Append("select " + colNames + " from [" + tableName + "] where 1=1 " + andWhere);

      //获取总记录数

      recordCount = GetCount(tableName, andWhere);
      // The count uses the same andWhere, so the total and the page both reflect the filtered
      // rows.
      string myPagingQuerySqlString = SqlHelper.GetPagingString(pageSize, currPage, recordCount, strSql.ToString(), orderBy);
      return DbHelper.GetDataTable(myPagingQuerySqlString);
    }

    /// <summary>
    /// 获取数据列表(分页效果)
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="pageSize"></param>
    /// <param name="currPage">当前页码</param>
    /// <param name="colNames"></param>
    /// <param name="andWhere"></param>
    /// <param name="orderBy">如id desc</param>
    /// <param name="joinAsTableName">Join的表别名</param>
    /// <param name="joinColNames">Join的查询列名</param>
    /// <param name="joinOn">Join On 条件</param>
    /// <param name="recordCount">总记录数</param>
    /// <returns></returns>
    public static DataTable GetList(string tableName, int pageSize, int currPage, string colNames, string andWhere, string orderBy, string joinAsTableName, string joinColNames, string joinOn, out int recordCount)
    {
      StringBuilder strSql = new StringBuilder();
      strSql.Append("select " + colNames + " from [" + tableName + "] where 1=1 " + andWhere);

      //获取总记录数
      recordCount = GetCount(tableName, andWhere);
      string myPagingQuerySqlString = SqlHelper.GetPagingString(pageSize, currPage, recordCount, strSql.ToString(), orderBy);
      // The paged query is wrapped in a join, and the ordering is rewritten against the join alias
      // by GetJoinOrderBy and appended to the join condition.
      myPagingQuerySqlString = SqlHelper.Join(pageSize, myPagingQuerySqlString, joinAsTableName, joinColNames, joinOn + SqlHelper.GetJoinOrderBy(orderBy, joinAsTableName));
      return DbHelper.GetDataTable(myPagingQuerySqlString);
    }

    /// <summary>
    /// 获取数据列表(分页效果)
    /// </summary>
    /// <param name="pageSize"></param>
    /// <param name="currPage">当前页码</param>
    /// <param name="strSql">除了分页的列名之外的sql语句（形如：select * from [表] where id>3...）</param>
    /// <param name="orderBy"></param>
    /// <param name="recordCount">总记录数</param>
    /// <returns></returns>
    public static DataTable GetList(int pageSize, int currPage, string strSql, string orderBy, out int recordCount)
    {
      // The total is taken from a count query SqlHelper derives from the caller's SQL; a null
      // result counts as 0, and int.Parse throws if the value is not numeric.
      object o = DbHelper.GetSingle(SqlHelper.GetCountString(strSql));
      recordCount = o != null ? int.Parse(o.ToString()) : 0;
      return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPage, recordCount, strSql, orderBy));
    }

    /// <summary>
    /// 获得总记录数
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="andWhereOrderBy"></param>
    /// <returns></returns>
    public static int GetCount(string tableName, string andWhereOrderBy)
    {
      string mysql = "select count(1) as tcount from [" + tableName + "] where 1=1 " + andWhereOrderBy;
      // The scalar is cast straight to int, so a result of any other type throws
      // InvalidCastException.
      return (int)DbHelper.GetSingle(mysql);
    }

    /// <summary>
    /// 一个表的某几个条件的记录总数
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="andWhereArr">Where条件数组 1=1 and [a]=1</param>
    /// <returns></returns>
    public static int[] GetCount(string tableName, string[] andWhereArr)
    {
      int[] intArr = null;
      StringBuilder sb = new StringBuilder();
      if (andWhereArr != null)
      {
        int count = andWhereArr.Length;
        intArr = new int[count];
        for (int i = 0; i < count; i++)
        {
          // Each condition becomes a scalar subquery with the aliases count0, count1 and so on,
          // e.g. two conditions give "(select count(1) ... and a=1) as count0,(select count(1) ...
          // and b=2) as count1,".
          sb.Append("(select count(1) from [" + tableName + "] where 1=1 " + andWhereArr[i] + ") as count" + i + ",");
        }

        // The trailing comma is trimmed. The outer select reads one row of the same table only to
        // carry the subqueries, so an empty table returns no row and every count stays 0.
        string sqlText = "select " + SqlHelper.GetTopStartCondition(1) + " " + sb.ToString().Trim(',') + " from [" + tableName + "]" + SqlHelper.GetTopEndCondition(1);
        IDataReader dr = DbHelper.GetDataReader(sqlText);
        if (dr != null)
        {
          if (dr.Read())
          {
            for (int i = 0; i < count; i++)
            {
              int obj = 0;
              // TryParse leaves 0 when the value cannot be parsed.
              int.TryParse(dr[i].ToString(), out obj);
              intArr[i] = obj;
            }
          }
          dr.Close();
        }
      }
      // Null when andWhereArr is null; otherwise one count per condition, in the same order.
      return intArr;
    }

    #endregion
  }
}
