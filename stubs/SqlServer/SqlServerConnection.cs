// Stand-in for SQL Server: a connection taking the SQL Server connection string the install wizard writes
// ("Data Source=<server>;...;Initial Catalog=<db>;...") and opening the SQLite file <server folder>/<db>.db;
// GetSchema answers the "Tables" and "Columns" collections from the SQLite catalogue.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace QuareNor.Stubs.SqlServer
{
    public sealed class SqlServerConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public override string ConnectionString { get; set; }

        public override string Database { get { return Inner.Database; } }

        public override string DataSource { get { return Inner.DataSource; } }

        public override string ServerVersion { get { return Inner.ServerVersion; } }

        public override ConnectionState State { get { return Inner.State; } }

        /// <summary>
        /// 服务器为本机文件夹,数据库为其中的"数据库名.db"文件(没有时建立);以WAL日志模式打开,
        /// 未关闭的DataReader不锁住其后的写入(SQL Server上也不锁)
        /// </summary>
        public override void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConnectionString;
            string folder = (string)builder["Data Source"];
            Directory.CreateDirectory(folder);
            Inner.ConnectionString = new SqliteConnectionStringBuilder { DataSource = Path.Combine(folder, builder["Initial Catalog"] + ".db") }.ToString() + ";Journal Mode=WAL";
            Inner.Open();
        }

        public override void Close()
        {
            Inner.Close();
        }

        /// <summary>
        /// This stub always throws here; SqlConnection.ChangeDatabase switches the open connection
        /// to another database.
        /// </summary>
        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The isolation level argument is ignored here, while SqlConnection.BeginTransaction
            // applies the level it is given.
            return Inner.BeginTransaction();
        }

        /// <summary>
        /// 架构集合"Tables"(TABLE_NAME)与"Columns"(TABLE_NAME, COLUMN_NAME),只含用户表(TableHelper.GetShemaTables读取)
        /// </summary>
        public override DataTable GetSchema(string collectionName)
        {
            DataTable schema = new DataTable(collectionName);
            schema.Columns.Add("TABLE_NAME");
            // Only Tables and Columns exist here, with name columns only, and any other collection
            // throws. SqlConnection.GetSchema offers many collections and adds catalog, schema and
            // type columns.
            if (collectionName == "Columns") schema.Columns.Add("COLUMN_NAME");
            else if (collectionName != "Tables") throw new NotSupportedException(collectionName);
            string sql = collectionName == "Columns"
                ? "select m.name, c.name from sqlite_master m join pragma_table_info(m.name) c where m.type='table' and substr(m.name,1,7)<>'sqlite_' order by m.name, c.cid"
                : "select name from sqlite_master where type='table' and substr(name,1,7)<>'sqlite_' order by name";
            using (SqliteCommand cmd = new SqliteCommand(sql, Inner))
            using (SqliteDataReader reader = cmd.ExecuteReader())
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    schema.Rows.Add(row);
                }
            return schema;
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
