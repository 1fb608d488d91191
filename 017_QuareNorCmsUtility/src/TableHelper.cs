using System;
using System.Data;
using System.Collections.Generic;

using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Database;
using QuareNor.Database.Common.Simple;

namespace QuareNor.Cms.Utility
{
    public class TableHelper
    {
        /// <summary>
        /// 创建文章表(SqlClient)
        /// </summary>
        /// <param name="sysModelId">系统模型</param>
        /// <returns></returns>
        public static bool SqlClient_CreateArticleTable(int sysModelId)
        {
            List<string> sqlList = new List<string>();
            sqlList.Add(SqlClient_GetCreateArticleTableSql(sysModelId));
            string errorInfo="";
            // This counts as success only when the batch reports a positive count and no error
            // text came back.
            return DbHelper.ExecuteSqlTran(sqlList,out errorInfo)>0 && errorInfo =="";
            
        }

        /// <summary>
        /// 重设表及SQL
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="idName">主键列名</param>
        /// <returns>返回真或假</returns>
        public static bool ReSetTable(string tabName,string idName)
        {

            return DbHelper.ReSetTable(tabName,idName);                      
        }

        /// <summary>
        /// 删除表(SqlClient)
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <returns></returns>
        public static bool SqlClient_DropTable(string tabName)
        {
            List<string> sqlList = new List<string>();
            sqlList.Add(SqlClient_GetDropTableSql(tabName));
            string errorInfo = "";
            // This needs a positive count as well, so it can report false even when the guarded
            // drop had nothing to remove.
            return DbHelper.ExecuteSqlTran(sqlList, out errorInfo) > 0 && errorInfo == "";
        }

        /// <summary>
        /// 修改表结构(创建字段)
        /// </summary>
        /// <param name="ftype">操作类型</param>
        /// <param name="field">表字段信息</param>
        /// <returns></returns>
        [Obsolete]
        public static bool SqlClient_ModifyTable(Type_FieldAction ftype, FieldInfo field)
        {
            bool success = false;
            string sqlStrTemplete, sqlString;

            //SQL Template
            sqlStrTemplete = "ALTER TABLE [" + (Article.GetTableName(field.sys_model_id) ?? "").Replace("]", "]]") + "] {0} ["
             + (field.column ?? "").Replace("]", "]]").Replace("{", "{{").Replace("}", "}}") + "] {1} ";
            sqlString = "";

            //数据类型
            switch (field.column_type)
            {
                // Length selects the SQL type. 0 gives ntext and any other value gives nvarchar of
                // that length, so 50 gives nvarchar (50).
                case "string":
                    if (field.length == 0)
                        sqlString = "[ntext] COLLATE Chinese_PRC_CI_AS NULL";
                    else
                        sqlString = "[nvarchar] (" + field.length.ToString() + ") COLLATE Chinese_PRC_CI_AS NULL";
                    break;
                case "integer":
                    // Length works as a type code here, not a width: 0 is bit, 1 tinyint, 2
                    // smallint, 3 decimal, and anything else is int.
                    if (field.length == 0)
                        sqlString = "[bit] NULL";
                    else
                    {
                        if (field.length == 1)
                            sqlString = "[tinyint] NULL";
                        else if (field.length == 2)
                            sqlString = "[smallint] NULL";
                        else if (field.length == 3)
                            sqlString = "[decimal] NULL";
                        else
                            sqlString = "[int] NULL";
                    }
                    break;
                case "datetime":
                    // 0 gives datetime and any other length gives smalldatetime.
                    if (field.length == 0)
                        sqlString = "[datetime] NULL";
                    else
                        sqlString = "[smalldatetime] NULL";
                    break;
                // For an unknown column_type the type text stays empty, so Create and Alter
                // produce a statement with no data type.
                default:
                    break;
            }

            switch (ftype)
            {
                case Type_FieldAction.Create:
                    sqlStrTemplete = string.Format(sqlStrTemplete, "ADD", sqlString);
                    break;
                case Type_FieldAction.Alter:
                    sqlStrTemplete = string.Format(sqlStrTemplete, "ALTER COLUMN", sqlString);
                    break;
                case Type_FieldAction.Delete:
                    // Dropping a column needs no type, so {1} is filled with an empty string.
                    sqlStrTemplete = string.Format(sqlStrTemplete, "DROP COLUMN", "");
                    break;
                default:
                    // An unknown action clears the template, so no SQL is run and the method
                    // returns false.
                    sqlStrTemplete = "";
                    break;
            }
            // Success means only that the statement was sent. The row count from ExecuteSql is not
            // checked.
            if (sqlStrTemplete != "")
            {
                DbHelper.ExecuteSql(sqlStrTemplete);
                success = true;
            }
            return success;
        }

        /// <summary>
        /// 获取数据库里用户表名及列名
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string[]> GetShemaTables()
        {
            Dictionary<string, string[]> tableColumnDict = new Dictionary<string, string[]>();
            DataTable dtTable = null;
            // These are shared by all three branches. Each branch sets them again before reading
            // them.
            int idTableName = 0, rowTabCount = 0;
            switch (IConfig.DbType)
            {
                case "System.Data.OleDb":
                    System.Data.OleDb.OleDbConnection conn =
                        new System.Data.OleDb.OleDbConnection();
                    conn.ConnectionString = IConfig.ConnectionString;
                    conn.Open();
                    // The fourth restriction filters on table type "TABLE", which limits the list
                    // to user tables.
                    dtTable = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables,
                        new object[] { null, null, null, "TABLE" });

                    idTableName = dtTable.Columns.IndexOf("TABLE_NAME");
                    rowTabCount = dtTable.Rows.Count;
                    for (int idRowTab = 0; idRowTab < rowTabCount; idRowTab++)
                    {
                        DataRow rowTab = dtTable.Rows[idRowTab];
                        string tableName = rowTab.ItemArray.GetValue(idTableName).ToString();
                        // The third restriction is the table name, so this call returns only that
                        // table's columns. It means one schema query per table.
                        DataTable dtColumns = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns,
                            new object[] { null, null, tableName, null });
                        int rowColumnCount = dtColumns.Rows.Count;
                        string[] columns = new string[rowColumnCount];
                        int idColumnName = dtColumns.Columns.IndexOf("COLUMN_NAME");
                        for (int idRowColumn = 0; idRowColumn < rowColumnCount; idRowColumn++)
                        {
                            DataRow rowColumn = dtColumns.Rows[idRowColumn];
                            columns[idRowColumn] = rowColumn.ItemArray.GetValue(idColumnName).ToString();
                        }
                        // Dictionary.Add throws if the same table name appears twice, for example
                        // in two schemas.
                        tableColumnDict.Add(tableName, columns);
                    }
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                    break;
                case "System.Data.SqlClient":
                    System.Data.SqlClient.SqlConnection sqlConn =
                        new System.Data.SqlClient.SqlConnection();
                    sqlConn.ConnectionString = IConfig.ConnectionString;
                    sqlConn.Open();
                    dtTable = sqlConn.GetSchema("Tables");

                    //获取数据库表可以放在连结打开或关闭外面
                    DataTable sqlDtColumn = sqlConn.GetSchema("Columns");
                    int idxCOLUMN_NAME = sqlDtColumn.Columns.IndexOf("COLUMN_NAME");
                    idTableName = dtTable.Columns.IndexOf("TABLE_NAME");
                    rowTabCount = dtTable.Rows.Count;
                    for (int idRowTab = 0; idRowTab < rowTabCount; idRowTab++)
                    {
                        DataRow rowTab = dtTable.Rows[idRowTab];
                        string tableName = rowTab.ItemArray.GetValue(idTableName).ToString();

                        // DataTable.Select takes a filter expression, so single quotes in the name
                        // are doubled to keep the string literal closed.
                        DataRow[] columnRow = sqlDtColumn.Select("TABLE_NAME='" + tableName.Replace("'", "''") + "'");

                        int rowColumnCount = columnRow.Length;
                        string[] columns = new string[rowColumnCount];
                        for (int idRowColumn = 0; idRowColumn < rowColumnCount; idRowColumn++)
                        {
                            DataRow rowColumn = columnRow[idRowColumn];
                            columns[idRowColumn] = rowColumn.ItemArray.GetValue(idxCOLUMN_NAME).ToString();
                        }
                        tableColumnDict.Add(tableName, columns);
                    }
                    sqlConn.Close();
                    sqlConn.Dispose();
                    sqlConn = null;
                    break;
                default:
                    // XType 'U' selects user tables. The database name is taken from configuration
                    // and joined into the query as it stands.
                    string sqlTable = "SELECT Name FROM " + IConfig.DbName + "..SysObjects Where XType='U' ORDER BY Name ";

                    dtTable = DbHelper.GetDataTable(sqlTable);
                    rowTabCount = dtTable.Rows.Count;
                    for (int idRowTab = 0; idRowTab < rowTabCount; idRowTab++)
                    {

                        string tableName = dtTable.Rows[idRowTab]["Name"].ToString();
                        // Quotes are doubled because the name sits inside a string literal passed
                        // to Object_Id.
                        string sqlColumn = "SELECT Name FROM SysColumns WHERE id=Object_Id('" + tableName.Replace("'", "''") + "')";
                        DataTable dtColumns = DbHelper.GetDataTable(sqlColumn);
                        int rowColumnCount = dtColumns.Rows.Count;
                        string[] columns = new string[rowColumnCount];
                        for (int idRowColumn = 0; idRowColumn < rowColumnCount; idRowColumn++)
                        {
                            columns[idRowColumn] = dtColumns.Rows[idRowColumn]["Name"].ToString();
                        }
                        tableColumnDict.Add(tableName, columns);
                    }
                    break;
            }

            return tableColumnDict;
        }

        [Obsolete]
        public static int ExecuteSql(string dbType, string dbConstring, string sqlString)
        {
            DbInfo info = new DbInfo(dbType, dbConstring);

            return QuareNor.Database.Common.Complex.DbHelper.ExecuteSql(info, sqlString);
        }

        [Obsolete]
        public static bool SqlClient_ExecuteSqlList(List<string> sqlList)
        {
            string errorInfo = "";
            return DbHelper.ExecuteSqlTran(sqlList,out errorInfo)>0 && errorInfo =="";

      
        }
        [Obsolete]
        private static string SqlClient_GetCreateArticleTableSql(int sysModelId)
        {
            // The table name is the prefix plus "article_" plus the model id. With prefix "cms_"
            // and id 3 this gives cms_article_3. The primary key name follows the same pattern.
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

        [Obsolete]
        private static string SqlClient_GetDropTableSql(string tableName)
        {
            // Brackets are escaped first because the bracketed name is then also embedded in the
            // N'' literal. In that literal quotes are doubled as well, so a]b'c becomes [a]]b'c]
            // in the drop and [a]]b''c] inside the literal.
            string safeName = (tableName ?? "").Replace("]", "]]");
            // The existence check on a user table lets the drop run without error when the table
            // is absent.
            return @"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[" + safeName.Replace("'", "''") + "]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)\r\n                    drop table [dbo].[" + safeName + "]";
        }

        [Obsolete]
        private static string SqlClient_GetDeleteTableSql(string tableName)
        {
            string safeName = (tableName ?? "").Replace("]", "]]");
            // This removes all rows but keeps the table and its structure, unlike the drop above.
            return @"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[" + safeName.Replace("'", "''") + "]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)\r\n                    delete from [dbo].[" + safeName + "]";
        }
    }
}
