/*
 * Builds SQL as plain strings and runs it through DbHelper, for both an Access (OleDb) store and
 * SQL Server; SiteConfig.IsAccess or IConfig.DbType picks the dialect. Nearly every method first
 * passes the table name to Common.Utils.IsSafeSqlString and throws before any SQL is built if it
 * is refused. Caller conditions are then added after "where 1=1", so they must be empty or start
 * with " and ". Inserts and updates are built from column/value maps, and ConvertToString formats
 * each value by its runtime type. Schema methods read table and column lists, create and drop
 * per-model article tables, and add, alter or drop a model's extra columns.
 */
using System;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Custom;
using QuareNor.Database;
using QuareNor.Cms.Model;
using QuareNor.Safe;
using SqlHelper = QuareNor.Cms.Custom.SqlHelper;
namespace QuareNor.Cms.DAL
{
    public class ITable
    {
        /// <summary>
        /// 重新设置表
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static bool ReSetTable(string tableName, string idName)
        {
            // A refused table name throws here, so no delete runs at all.
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // The counter is reset only when the delete removed at least one row; on an empty
            // table the method returns false and the counter stays as it was.
            if (DbHelper.ExecuteSql("delete from " + tableName) > 0)
            {
                if (SiteConfig.IsAccess)
                {
                    // On Access, redefining the id column as counter(1,1) restarts numbering at 1;
                    // idName passes through SqlHelper.StrFilter first.
                    return DbHelper.ExecuteSql(string.Format("alter table [{0}] alter column {1} counter(1,1)", tableName, SqlHelper.StrFilter(idName))) > 0;
                }
                // On SQL Server, reseeding to 0 makes the next insert into the emptied table get
                // id 1; the result of this statement is not checked, and the method returns true.
                DbHelper.ExecuteSql(string.Format("dbcc checkident({0},reseed,0)", tableName));
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否存在表
        /// </summary>
        /// <param name="tableName"></param>
        public static bool ExistsTable(string tableName)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            if (SiteConfig.IsAccess)
            {
                // Access has no object_id, so the table is looked up by name in the MSysObjects
                // system table.
                return DbHelper.Exists("SELECT Count(1) AS Qty FROM MSysObjects WHERE name='" + tableName + "'");
            }
            // OBJECTPROPERTY with IsUserTable limits the match to user tables, so a view with the
            // same name gives false.
            return DbHelper.Exists("select count(1) from sysobjects where id = object_id(N'" + tableName + "') and OBJECTPROPERTY(id, N'IsUserTable') = 1");
        }

        /// <summary>
        /// 是否存在列
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="colNameList"></param>
        /// <returns></returns>
        public static bool ExistsColumn(string tableName, string colNameList)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // An empty list returns false at once, with no query.
            if (colNameList == "")
            {
                return false;
            }
            if (SiteConfig.IsAccess)
            {
                StringBuilder strSql = new StringBuilder();
                // "where 1=0" returns no rows, but the DataTable still gets the column schema,
                // which is all that is read.
                strSql.Append("select top 1 * from  [" + tableName + "] where 1=0");
                DataTable colDt = DbHelper.GetDataTable(strSql.ToString());
                if (colDt == null)
                {
                    return false;
                }
                // Every comma-separated name must be present: for "a,b" on a table that has only
                // a, the result is false. DataColumnCollection.Contains ignores case, and a space
                // after a comma becomes part of the next name.
                string[] strArr = colNameList.Split(',');
                foreach (string colName in strArr)
                {
                    if (!colDt.Columns.Contains(colName))
                    {
                        return false;
                    }
                }
                return true;
            }
            // Replacing commas turns "a,b" into the list in ('a','b') after StrFilter; the column
            // match is checked against syscolumns for the table's object id.
            return DbHelper.Exists("select count(1) from syscolumns where [id]=object_id('" + tableName + "') and [name] in ('" + SqlHelper.StrFilter(colNameList).Replace(",", "','") + "')");
        }

        /// <summary>
        /// 获取 当前数据库 表 名称和属性
        /// </summary>
        /// <returns> Dictionary. table,字段（数组）</returns>
        public static Dictionary<string, string[]> GetShemaTables()
        {
            // Maps each table name to an array of its column names.
            Dictionary<string, string[]> tables = new Dictionary<string, string[]>();
            DataTable dtTable = null;
            int columnIndex = 0, tableCount = 0;
            string strSql;
            // The provider name in IConfig.DbType picks how schema is read; any other value falls
            // back to querying SysObjects and SysColumns through DbHelper.
            switch (IConfig.DbType)
            {
                case "System.Data.OleDb":
                    OleDbConnection ole = new OleDbConnection();
                    ole.ConnectionString = IConfig.ConnectionString;
                    ole.Open();
                    // The fourth restriction limits the rows to the table type "TABLE", which
                    // leaves out views and system tables.
                    dtTable = ole.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    columnIndex = dtTable.Columns.IndexOf("TABLE_NAME");
                    tableCount = dtTable.Rows.Count;
                    for (int i = 0; i < tableCount; i++)
                    {
                        DataRow row = dtTable.Rows[i];
                        string tableName = row.ItemArray.GetValue(columnIndex).ToString();
                        // The third restriction is the table name, so only this table's columns
                        // come back.
                        DataTable colTable = ole.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, tableName });
                        int fieldCount = colTable.Rows.Count;
                        string[] cols = new string[fieldCount];
                        int colIndex = colTable.Columns.IndexOf("COLUMN_NAME");
                        for (int k = 0; k < fieldCount; k++)
                        {
                            DataRow colRow = colTable.Rows[k];
                            cols[k] = colRow.ItemArray.GetValue(colIndex).ToString();
                        }
                        tables.Add(tableName, cols);
                    }
                    ole.Close();
                    ole.Dispose();
                    ole = null;
                    break;
                case "System.Data.SqlClient":
                    SqlConnection sql = new SqlConnection();
                    sql.ConnectionString = IConfig.ConnectionString;
                    sql.Open();
                    dtTable = sql.GetSchema("Tables");
                    // All columns of the database are loaded in one call and then filtered per
                    // table in memory, instead of one query per table.
                    DataTable struTable = sql.GetSchema("Columns");
                    int colCindex = struTable.Columns.IndexOf("COLUMN_NAME");
                    columnIndex = dtTable.Columns.IndexOf("TABLE_NAME");
                    tableCount = dtTable.Rows.Count;
                    for (int i = 0; i < tableCount; i++)
                    {
                        DataRow row = dtTable.Rows[i];
                        string tableName = row.ItemArray.GetValue(columnIndex).ToString();
                        // The table name is placed inside quotes in a DataTable.Select filter
                        // expression.
                        DataRow[] colRowArr = struTable.Select("TABLE_NAME='" + tableName + "'");
                        int fieldCount = colRowArr.Length;
                        string[] cols = new string[fieldCount];
                        for (int k = 0; k < fieldCount; k++)
                        {
                            DataRow colRow = colRowArr[k];
                            cols[k] = colRow.ItemArray.GetValue(colCindex).ToString();
                        }
                        tables.Add(tableName, cols);
                    }
                    sql.Close();
                    sql.Dispose();
                    sql = null;
                    break;
                default:
                    // XType 'U' keeps only user tables of the database named by IConfig.DbName,
                    // sorted by name.
                    strSql = "SELECT Name FROM " + IConfig.DbName + "..SysObjects Where XType='U' ORDER BY Name ";
                    dtTable = DbHelper.GetDataTable(strSql);
                    tableCount = dtTable.Rows.Count;
                    for (int i = 0; i < tableCount; i++)
                    {
                        string tableName = dtTable.Rows[i]["Name"].ToString();
                        // Doubling each apostrophe keeps a table name that contains one as a
                        // single string literal.
                        strSql = "SELECT Name FROM SysColumns WHERE id=Object_Id('" + tableName.Replace("'", "''") + "')";
                        DataTable colTable = DbHelper.GetDataTable(strSql);
                        int fieldCount = colTable.Rows.Count;
                        string[] cols = new string[fieldCount];
                        for (int k = 0; k < fieldCount; k++)
                        {
                            cols[k] = colTable.Rows[k]["Name"].ToString();
                        }
                        tables.Add(tableName, cols);
                    }
                    break;
            }
            return tables;
        }

        /// <summary>
        /// 创建文章表(SqlClient)
        /// </summary>
        /// <param name="sysModelId"></param>
        /// <returns></returns>
        public static bool SqlClient_CreateArticleTable(int sysModelId)
        {
            // The create script is sent as a one-item list through ExecuteSqlTran; success needs
            // both a positive return value and an empty errorInfo.
            List<string> list = new List<string>();
            list.Add(SqlClient_GetCreateArticleTableSql(sysModelId));
            string errorInfo = "";
            return DbHelper.ExecuteSqlTran(list, out errorInfo) > 0 && errorInfo == "";
        }

        /// <summary>
        /// 删除表(SqlClient)
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static bool SqlClient_DropTable(string tableName)
        {
            // A refused name throws before the drop script is built.
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            List<string> list = new List<string>();
            list.Add(SqlClient_GetDropTableSql(tableName));
            string errorInfo = "";
            // Same success rule as SqlClient_CreateArticleTable: a positive return value and an
            // empty errorInfo.
            return DbHelper.ExecuteSqlTran(list, out errorInfo) > 0 && errorInfo == "";
        }

        /// <summary>
        /// 修改表 (SqlClient)
        /// </summary>
        public static bool SqlClient_ModifyTable(Type_FieldAction ftype, FieldInfo field)
        {
            bool succeed = false;
            // {0} takes the action and {1} the type. With sys_model_id 5 the table is
            // Article.currTableName + "5", and field.column is inserted as it is.
            string strSql = "ALTER TABLE [" + Article.currTableName + field.sys_model_id + "] {0} " + field.column + " {1} ";
            string typeStr = "";
            // column_type together with length picks the SQL Server type; an unlisted column_type
            // leaves the type empty.
            switch (field.column_type)
            {
                case "string":
                    // A length of 0 means unlimited ntext; any other length gives nvarchar of that
                    // size, for example 200 gives [nvarchar] (200).
                    if (field.length == 0)
                    {
                        typeStr = "[ntext] COLLATE Chinese_PRC_CI_AS NULL";
                    }
                    else
                    {
                        typeStr = "[nvarchar] (" + field.length.ToString() + ") COLLATE Chinese_PRC_CI_AS NULL";
                    }
                    break;
                case "integer":
                    // For integer, length works as a size code: 0 gives bit, 1 tinyint, 2
                    // smallint, 3 decimal, and any other value, such as 4 or -1, gives int.
                    if (field.length == 0)
                    {
                        typeStr = "[bit] NULL";
                    }
                    else
                    {
                        if (field.length == 1)
                        {
                            typeStr = "[tinyint] NULL";
                        }
                        else if (field.length == 2)
                        {
                            typeStr = "[smallint] NULL";
                        }
                        else if (field.length == 3)
                        {
                            typeStr = "[decimal] NULL";
                        }
                        else
                        {
                            typeStr = "[int] NULL";
                        }
                    }
                    break;
                case "datetime":
                    // A length of 0 gives datetime; any other value gives smalldatetime.
                    if (field.length == 0)
                    {
                        typeStr = "[datetime] NULL";
                    }
                    else
                    {
                        typeStr = "[smalldatetime] NULL";
                    }
                    break;
                default:
                    break;
            }
            switch (ftype)
            {
                case Type_FieldAction.add:
                    strSql = string.Format(strSql, "ADD", typeStr);
                    break;
                case Type_FieldAction.update:
                    strSql = string.Format(strSql, "ALTER COLUMN", typeStr);
                    break;
                case Type_FieldAction.delete:
                    // DROP COLUMN needs no type, so the second slot is empty.
                    strSql = string.Format(strSql, "DROP COLUMN", "");
                    break;
                // An unknown action leaves strSql empty, so nothing runs and the method returns
                // false.
                default:
                    strSql = "";
                    break;
            }
            if (strSql != "")
            {
                // The affected-row count is not looked at; succeed becomes true once a statement
                // has been built and run without an exception.
                DbHelper.ExecuteSql(strSql);
                succeed = true;
            }
            return succeed;
        }

        /// <summary>
        /// 执行一下Sql
        /// </summary>
        /// <param name="sqlList"></param>
        /// <returns></returns>
        public static bool SqlClient_ExecuteSqlList(List<string> sqlList)
        {
            string errorInfo = "";
            // All statements go through ExecuteSqlTran in one call; success needs a positive
            // return value and an empty errorInfo.
            return DbHelper.ExecuteSqlTran(sqlList, out errorInfo) > 0 && errorInfo == "";
        }
        /// <summary>
        /// 创建文章表(SqlClient)
        /// </summary>
        /// <param name="sysModelId"></param>
        /// <returns></returns>
        private static string SqlClient_GetCreateArticleTableSql(int sysModelId)
        {
            // With model id 7 the table is TablePrefix + "article_7". It gets fixed columns, an
            // identity id as clustered primary key, a unique index on no, and an index on title,
            // no and channel_id.
            return @"CREATE TABLE [dbo].[" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"] (
	                    [id] [int] IDENTITY (1, 1) NOT NULL ,
	                    [no] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NOT NULL ,
	                    [title] [nvarchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,
                        [channel_id] [int] NOT NULL ,
	                    [contents] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	                    [templetfile] [nvarchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,
	                    [commend] [bit] NOT NULL ,
	                    [stick] [bit] NOT NULL ,
	                    [publish] [bit] NOT NULL ,
	                    [addtime] [smalldatetime] NULL 
                    ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                    ALTER TABLE [dbo].[" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"] WITH NOCHECK ADD 
	                    CONSTRAINT [PK_" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"] PRIMARY KEY  CLUSTERED 
	                    (
		                    [id]
	                    )  ON [PRIMARY] 
                     CREATE  UNIQUE  INDEX [" + SiteConfig.TablePrefix + @"weiyi] ON [dbo].[" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"]([no]) ON [PRIMARY]
                     CREATE  INDEX [" + SiteConfig.TablePrefix + @"suoyin] ON [dbo].[" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"]([title], [no], [channel_id]) ON [PRIMARY]";
        }

        /// <summary>
        /// 删除表(SqlClient)
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static string SqlClient_GetDropTableSql(string tableName)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // The existence check lets a drop on a table that is not there finish without an
            // error.
            return @"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[" + tableName + @"]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
                    drop table [dbo].[" + tableName + @"]";
        }

        /// <summary>
        /// 清空表数据(SqlClient)
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static string SqlClient_GetDeleteTableSql(string tableName)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // Same existence check as the drop script, but it only deletes rows and keeps the
            // table.
            return @"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[" + tableName + @"]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
                    delete from [dbo].[" + tableName + "]";
        }

        #region 自定义数据库执行 代码
        /// <summary>
        /// 自定义数据库执行SQL方法(指定数据库)
        /// </summary>
        public static int ExecuteSql(string dbType, string dbConstring, string sqlString)
        {
            // A new DbInfo is built from the given type and connection string on every call, so
            // these four methods reach any database through the Complex DbHelper rather than the
            // site's configured one.
            DbInfo dbInfo = new DbInfo(dbType, dbConstring);
            return QuareNor.Database.Common.Complex.DbHelper.ExecuteSql(dbInfo, sqlString);
        }

        /// <summary>
        /// 自定义数据库执行SQL方法(指定数据库)
        /// </summary>
        public static DataTable GetDataTable(string dbType, string dbConstring, string sqlString)
        {
            DbInfo dbInfo = new DbInfo(dbType, dbConstring);
            // Same per-call DbInfo as ExecuteSql, returning the whole result as a DataTable.
            return QuareNor.Database.Common.Complex.DbHelper.GetDataTable(dbInfo, sqlString);
        }

        /// <summary>
        /// 自定义数据库执行SQL方法(指定数据库)
        /// </summary>
        public static IDataReader GetReader(string dbType, string dbConstring, string sqlString)
        {
            DbInfo dbInfo = new DbInfo(dbType, dbConstring);
            // The caller owns the returned reader and must close it.
            return QuareNor.Database.Common.Complex.DbHelper.GetReader(dbInfo, sqlString);
        }

        /// <summary>
        /// 自定义数据库执行SQL方法(指定数据库)
        /// </summary>
        public static object GetSingle(string dbType, string dbConstring, string sqlString)
        {
            DbInfo dbInfo = new DbInfo(dbType, dbConstring);
            // Returns the single value the Complex DbHelper gives for the query on the given
            // database.
            return QuareNor.Database.Common.Complex.DbHelper.GetSingle(dbInfo, sqlString);
        }
        #endregion

        #region 执行Sql方法
        /// <summary>
        /// 根据类型，将字符串转为对应的OBJECT对象
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="str">字符</param>
        /// <returns></returns>
        public static object ConvertToObject(Type type, string str)
        {
            // The switch matches the full type name and uses Convert, which throws FormatException
            // on text it cannot parse, such as "abc" for Int32. Convert.ToBoolean accepts only
            // True or False text, so "1" throws; any type not listed gets the string back
            // unchanged.
            switch (type.ToString())
            {
                case "System.Boolean":
                    return Convert.ToBoolean(str);
                case "System.Decimal":
                    return Convert.ToDecimal(str);
                case "System.Double":
                    return Convert.ToDouble(str);
                case "System.Single":
                    return Convert.ToSingle(str);
                case "System.Byte":
                    return Convert.ToByte(str);
                case "System.SByte":
                    return Convert.ToSByte(str);
                case "System.Int16":
                    return Convert.ToInt16(str);
                case "System.Int32":
                    return Convert.ToInt32(str);
                case "System.Int64":
                    return Convert.ToInt64(str);
                case "System.DateTime":
                    return Convert.ToDateTime(str);
                case "System.Char":
                    return Convert.ToChar(str);
                default:
                    return str;
            }
        }

        /// <summary>
        /// 根据类型，将对象转为SQL语句中的值字符串
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns></returns>
        private static string ConvertToString(object obj)
        {
            // obj must not be null, because GetType on null throws NullReferenceException. Numbers
            // and bools go in through ToString, so a bool renders as True or False.
            switch (obj.GetType().ToString())
            {
                case "System.Boolean":
                case "System.Decimal":
                case "System.Double":
                case "System.Single":
                case "System.Byte":
                case "System.SByte":
                case "System.Int16":
                case "System.Int32":
                case "System.Int64":
                    return obj.ToString();
                case "System.DateTime":
                    // A DateTime is quoted in its current-culture ToString form.
                    return ("'" + obj.ToString() + "'");
                case "System.Char":
                case "System.String":
                    // The output of SqlHelper.FieldFilter is used directly as the SQL literal, the
                    // same way the DAL classes use it in where clauses.
                    return SqlHelper.FieldFilter(obj.ToString());
                default:
                    return SqlHelper.FieldFilter(obj.ToString());
            }
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dictions"></param>
        /// <returns></returns>
        public static bool Add(string tableName, Dictionary<string, object> dictions)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // continued marks the first pair, so commas appear only between entries. Columns and
            // values are added in the same loop, so they stay aligned: {a:1, b:"x"} gives "insert
            // into T ([a],[b]) values (1,<FieldFilter of x>)". An empty map gives empty lists,
            // which the database rejects.
            bool continued = true;
            StringBuilder ksb = new StringBuilder();
            StringBuilder vsb = new StringBuilder();

            ksb.Append("insert into " + tableName + " (");
            foreach (KeyValuePair<string, object> kv in dictions)
            {
                if (continued)
                {
                    ksb.Append(("[" + kv.Key + "]"));
                    vsb.Append(ConvertToString(kv.Value));
                    continued = false;
                }
                else
                {
                    ksb.Append((",[" + kv.Key + "]"));
                    vsb.Append(("," + ConvertToString(kv.Value)));
                }
            }
            ksb.Append(")");
            ksb.Append(" values (");
            ksb.Append(vsb.ToString());
            ksb.Append(")");

            // True when at least one row was inserted.
            return (DbHelper.ExecuteSql(ksb.ToString()) > 0);
        }

        /// <param name="tableName"></param>
        /// <param name="hashtab"></param>
        /// <returns></returns>
        public static bool Add(string tableName, Hashtable hashtab)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            bool continued = true;
            StringBuilder ksb = new StringBuilder();
            StringBuilder vsb = new StringBuilder();

            ksb.Append("insert into " + tableName + " (");
            // Hashtable order is not fixed, but each key and its value come from the same entry,
            // so the column and value lists still match.
            foreach (DictionaryEntry de in hashtab)
            {
                if (continued)
                {
                    ksb.Append(("[" + de.Key.ToString() + "]"));
                    vsb.Append(ConvertToString(de.Value));
                    continued = false;
                }
                else
                {
                    ksb.Append((",[" + de.Key.ToString() + "]"));
                    vsb.Append(("," + ConvertToString(de.Value)));
                }
            }
            ksb.Append(")");
            ksb.Append(" values (");
            ksb.Append(vsb.ToString());
            ksb.Append(")");

            return (DbHelper.ExecuteSql(ksb.ToString()) > 0);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dictions">{key1:val1,key2:val2}</param>
        /// <param name="andWhere">and id=14 and time=45</param>
        /// <returns></returns>
        public static bool Update(string tableName, Dictionary<string, object> dictions, string andWhere)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            bool continued = true;
            StringBuilder ksb = new StringBuilder();

            // Each key becomes "[key]=" followed by its converted value, with a comma between
            // pairs.
            ksb.Append("update " + tableName + " set ");
            foreach (KeyValuePair<string, object> kv in dictions)
            {
                if (continued)
                {
                    ksb.Append(("[" + kv.Key + "]="));
                    continued = false;
                }
                else
                {
                    ksb.Append((",[" + kv.Key + "]="));
                }
                ksb.Append(ConvertToString(kv.Value));
            }
            // andWhere follows "where 1=1", so an empty andWhere updates every row of the table.
            ksb.Append(" where 1=1 " + andWhere);
            return (DbHelper.ExecuteSql(ksb.ToString()) > 0);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="hashtab"></param>
        /// <param name="andWhere"></param>
        /// <returns></returns>
        public static bool Update(string tableName, Hashtable hashtab, string andWhere)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            bool continued = true;
            StringBuilder ksb = new StringBuilder();

            ksb.Append("update " + tableName + " set ");
            // Built the same way as the dictionary overload; only the enumeration order differs.
            foreach (DictionaryEntry de in hashtab)
            {
                if (continued)
                {
                    ksb.Append("[" + de.Key.ToString() + "]=");
                    continued = false;
                }
                else
                {
                    ksb.Append(",[" + de.Key.ToString() + "]=");
                }
                ksb.Append(ConvertToString(de.Value));
            }
            // An empty andWhere updates every row here too.
            ksb.Append(" where 1=1 " + andWhere);
            return (DbHelper.ExecuteSql(ksb.ToString()) > 0);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="andWhere"></param>
        /// <returns></returns>
        public static int Delete(string tableName, string andWhere)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            StringBuilder strSql = new StringBuilder();
            // An empty andWhere deletes every row; the affected count is returned, and callers
            // compare it with zero.
            strSql.Append("delete from [" + tableName + "] " + " where 1=1 " + andWhere);
            return DbHelper.ExecuteSql(strSql.ToString());
        }
        #endregion

        #region 执行查询方法(GetReader/GetArray/GetList/GetDataTable/GetCount)
        /// <summary>
        /// 开启数据库查询
        /// </summary>
        /// <param name="tableName">数据表</param>
        /// <param name="topCount">行数</param>
        /// <param name="colNames">查询列名</param>
        /// <param name="andWhereOrderBy">语句</param>
        /// <returns></returns>
        public static IDataReader GetReader(string tableName, int topCount, string colNames, string andWhereOrderBy)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            StringBuilder strSql = new StringBuilder();
            // topCount of 0 or less leaves out top: topCount 1 gives "select top 1 cols from T
            // where 1=1 ...". The caller must close the reader.
            strSql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " " + colNames + " from " + tableName + "  where 1=1 " + andWhereOrderBy);
            return DbHelper.ExecuteReader(strSql.ToString());
        }

        /// <summary>
        /// 获取单个字段
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="colName"></param>
        /// <param name="andWhereOrderBy"></param>
        /// <returns></returns>
        public static string GetObjectString(string tableName, string colName, string andWhereOrderBy)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // colName is wrapped in brackets, so it must be one plain column name; a null result
            // becomes "", and DBNull also gives "" through ToString.
            string strSql = string.Format("select top 1 [{0}] from [" + tableName + "] where 1=1 {1}", colName, andWhereOrderBy);
            object value = DbHelper.GetSingle(strSql);
            return (value == null ? "" : value.ToString());
        }

        /// <summary>
        /// 开启数据库查询,并返回一组值
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="colNames"></param>
        /// <param name="andWhereOrderBy"></param>
        /// <returns></returns>
        public static string[] GetArray(string tableName, string colNames, string andWhereOrderBy)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // The bracketed list goes to SQL unchanged, while the stripped names are used to read
            // the values: "[a],[b]" reads reader["a"] and reader["b"].
            string colNamesFilter = colNames.Replace("[", "").Replace("]", "");
            string[] colNamesArr = colNamesFilter.Split(',');
            int uBound = colNamesArr.Length;
            if (uBound == 0)
            {
                return null;
            }
            string[] valueArr = new string[uBound];
            bool isData = false;
            // Only the first row is read, so andWhereOrderBy can hold an order by to choose which
            // row that is.
            IDataReader reader = GetReader(tableName, 1, colNames, andWhereOrderBy);
            if (reader != null)
            {
                if (reader.Read())
                {
                    isData = true;
                    for (int i = 0; i < uBound; i++)
                    {
                        valueArr[i] = reader[colNamesArr[i]].ToString();
                    }
                }
                reader.Close();
            }
            // Null when no row was read, otherwise the values in colNames order.
            return (isData ? valueArr : null);
        }

        #region GetDataTable
        /// <summary>
        /// 在当前數據庫中執行指定的查询语句,返回DataTable
        /// </summary>
        /// <param name="sqlString">查询语句</param>
        /// <returns></returns>
        public static DataTable GetDataTable(string sqlString)
        {
            // Runs the query on the site's configured database through DbHelper.
            return DbHelper.GetDataTable(sqlString);
        }

        /// <summary>
        /// 得到一个列表
        /// </summary>
        /// <param name="tableName">数据表</param>
        /// <param name="colNames">查询列</param>
        /// <param name="topCount">记录数</param>
        /// <param name="andWhereOrderBy">条件及排序</param>
        /// <returns></returns>
        public static DataTable GetList(string tableName, string colNames, int topCount, string andWhereOrderBy)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // A topCount of 0 or less returns all matching rows.
            string top = (topCount > 0) ? " top " + topCount.ToString() : "";
            string strSql = string.Format("select {0} {1} from [" + tableName + "] where 1=1 {2}", top, colNames, andWhereOrderBy);
            return DbHelper.GetDataTable(strSql);
        }

        /// <summary>
        /// 得到分页列表
        /// </summary>
        /// <param name="tableName">数据表</param>
        /// <param name="pageSize">分页大小(记录数)</param>
        /// <param name="currPage">当前页数</param>
        /// <param name="colNames">查询列</param>
        /// <param name="andWhere">条件</param>
        /// <param name="orderBy">排序值</param>
        /// <param name="recordCount">总数值</param>
        /// <returns></returns>
        public static DataTable GetList(string tableName, int pageSize, int currPage, string colNames, string andWhere, string orderBy, out int recordCount)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + colNames + " from [" + tableName + "] where 1=1 " + andWhere);
            // The total uses the same andWhere as the query, and GetPagingString needs it together
            // with the separate orderBy to cut the page.
            recordCount = GetCount(tableName, andWhere);
            string patingSql = SqlHelper.GetPagingString(pageSize, currPage, recordCount, strSql.ToString(), orderBy);
            return DbHelper.GetDataTable(patingSql);
        }

        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <param name="tableName">数据表</param>
        /// <param name="pageSize">分页大小(记录数)</param>
        /// <param name="currPage">当前页数</param>
        /// <param name="colNames">查询列</param>
        /// <param name="andWhere">条件</param>
        /// <param name="orderBy">排序值</param>
        /// <param name="joinAsTableName">关联数据表</param>
        /// <param name="joinColNames">关联查询列</param>
        /// <param name="joinOn">on a.id=b.a_id and b.type_id=23</param>
        /// <param name="recordCount">总数值</param>
        /// <returns></returns>
        public static DataTable GetList(string tableName, int pageSize, int currPage, string colNames, string andWhere, string orderBy, string joinAsTableName, string joinColNames, string joinOn, out int recordCount)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + colNames + " from [" + tableName + "] where 1=1 " + andWhere);
            recordCount = GetCount(tableName, andWhere);
            string patingSql = SqlHelper.GetPagingString(pageSize, currPage, recordCount, strSql.ToString(), orderBy);
            // The join is applied after paging, so the page is cut from the base table alone, and
            // GetJoinOrderBy applies the order again on the join alias.
            patingSql = SqlHelper.Join(patingSql, joinAsTableName, joinColNames, joinOn + SqlHelper.GetJoinOrderBy(orderBy, joinAsTableName));
            return DbHelper.GetDataTable(patingSql);
        }
        /// <summary>
        /// 得到分页列表
        /// </summary>
        /// <param name="pageSize">分页大小(记录数)</param>
        /// <param name="currPage">当前页数</param>
        /// <param name="strSql">查询语句</param>
        /// <param name="orderBy">排序值</param>
        /// <param name="recordCount">总记录数</param>
        /// <returns></returns>
        public static DataTable GetList(int pageSize, int currPage, string strSql, string orderBy, out int recordCount)
        {
            // The total comes from a count query that SqlHelper.GetCountString derives from
            // strSql; a null result counts as 0.
            object obj = DbHelper.GetSingle(SqlHelper.GetCountString(strSql));
            recordCount = (obj != null) ? int.Parse(obj.ToString()) : 0;
            // countSql holds the paged query built from that total.
            string countSql = SqlHelper.GetPagingString(pageSize, currPage, recordCount, strSql, orderBy);
            DataTable dt = DbHelper.GetDataTable(countSql);
            return dt;
        }


        /// <summary>
        /// 计算条数
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="andWhereOrderBy"></param>
        /// <returns></returns>
        public static int GetCount(string tableName, string andWhereOrderBy)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            string strSql = "select count(1) as tcount from [" + tableName + "] where 1=1 " + andWhereOrderBy;
            // The unboxing cast expects GetSingle to return a boxed Int32, which count(1) gives on
            // SQL Server.
            return (int)DbHelper.GetSingle(strSql);
        }

        /// <summary>
        /// 进行数量统计
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="andWhereArr">文章处理状态 "" 全部,inputid='0' 未采集,inputid!='0' 已采集,ispass=0 待审,ispass=1 已审,ispass=2 草稿,ispass="3" 退稿,updatetime=createtime 未更新,updatetime!=createtime 已更新;独立页面ispass.时间范围createtime%7=0 createtime%7=1 % 等于取余</param>
        /// <returns>统计结果</returns>
        public static int[] GetCount(string tableName, string[] andWhereArr)
        {
            if (!Common.Utils.IsSafeSqlString(tableName))
            {
                throw new Exception("表名:" + tableName + "存在危险字符串！");
            }
            // A null andWhereArr returns null and runs no query.
            int[] counts = null;
            StringBuilder strSql = new StringBuilder();
            if (andWhereArr != null)
            {
                int len = andWhereArr.Length;
                counts = new int[len];
                for (int i = 0; i < len; i++)
                {
                    // Each condition becomes its own subquery column: {"", " and ispass=0"} gives
                    // count0 for all rows and count1 for rows with ispass=0.
                    strSql.Append("(select count(1) from [" + tableName + "] where 1=1 " + andWhereArr[i] + ") as count" + i + ",");
                }
                // Trim drops the last comma. Selecting top 1 from the table itself yields one row,
                // so an empty table yields none, and every count stays 0.
                strSql = new StringBuilder("select top 1 " + strSql.ToString().Trim(',') + " from [" + tableName + "]");
                IDataReader reader = DbHelper.ExecuteReader(strSql.ToString());
                if (reader != null)
                {
                    if (reader.Read())
                    {
                        for (int i = 0; i < len; i++)
                        {
                            int myCount = 0;
                            // A value that cannot be parsed leaves that count at 0.
                            int.TryParse(reader[i].ToString(), out myCount);
                            counts[i] = myCount;
                        }
                    }
                    reader.Close();
                }
            }
            return counts;
        }
        #endregion
        #endregion

    }
}
