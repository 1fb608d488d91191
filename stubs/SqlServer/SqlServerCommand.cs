// Stand-in for SQL Server: a command that splits a T-SQL batch into statements, rewrites each for SQLite
// (TSql), evaluates "if [not] exists (...) statement" itself and runs the rest on the SQLite connection.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace QuareNor.Stubs.SqlServer
{
    public sealed class SqlServerCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();

        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        /// <summary>
        /// CommandType is stored but never read here, and the text is always split and run as SQL.
        /// SqlClient runs a stored procedure by name when the type is StoredProcedure.
        /// </summary>
        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection { get; set; }

        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        /// <summary>
        /// The transaction set here is never handed to the SQLite command, while SqlClient runs the
        /// command within its assigned transaction.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel()
        {
            inner.Cancel();
        }

        /// <summary>
        /// Prepare does nothing in this stub; SqlClient's SqlCommand.Prepare prepares the command
        /// on the server.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqliteParameter();
        }

        /// <summary>
        /// 同SQL Server:返回各insert/update/delete语句影响的行数之和,没有这类语句时返回-1
        /// </summary>
        public override int ExecuteNonQuery()
        {
            int rows = -1;
            foreach (string statement in TSql.Split(CommandText))
            {
                int n = Run(statement);
                if (n >= 0) rows = Math.Max(rows, 0) + n;
            }
            return rows;
        }

        public override object ExecuteScalar()
        {
            using (DbDataReader reader = ExecuteReader())
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        /// <summary>
        /// 前面的语句直接执行,读取最后一条语句的结果
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            List<string> statements = TSql.Split(CommandText);
            for (int i = 0; i < statements.Count - 1; i++) Run(statements[i]);
            Set(statements[statements.Count - 1]);
            return new SqlServerDataReader(inner.ExecuteReader(behavior));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }

        private int Run(string statement)
        {
            Match m = Regex.Match(statement, @"^if\s+(not\s+)?exists\s*\(", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                int end = TSql.End(statement, m.Length, false);
                Set("select exists(" + statement.Substring(m.Length, end - m.Length) + ")");
                bool exists = Convert.ToInt64(inner.ExecuteScalar()) == 1;
                return exists != m.Groups[1].Success ? Run(statement.Substring(end + 1).Trim()) : -1;
            }
            if (!Set(statement)) return -1;
            int rows = inner.ExecuteNonQuery();
            return Regex.IsMatch(inner.CommandText, @"^(insert|update|delete)\b", RegexOptions.IgnoreCase) ? rows : -1;
        }

        /// <summary>
        /// 改写语句并连同参数交给SQLite命令;SQLite无对应操作的语句返回false
        /// </summary>
        private bool Set(string statement)
        {
            string sql = TSql.Rewrite(statement);
            if (sql == null) return false;
            sql = AddInsertColumns(sql);
            foreach (SqliteParameter p in inner.Parameters)
            {
                object date = TSql.Date(p.Value);
                if (date != p.Value)
                {
                    p.DbType = DbType.DateTime;
                    p.Value = date;
                }
            }
            inner.Connection = ((SqlServerConnection)DbConnection).Inner;
            inner.CommandText = sql;
            return true;
        }

        /// <summary>
        /// SQL Server的"insert into 表 values(...)"不填自增列:补上主键以外的列名
        /// </summary>
        private string AddInsertColumns(string sql)
        {
            Match m = Regex.Match(sql, @"^insert\s+into\s+""?(\w+)""?(?=\s+values\b)", RegexOptions.IgnoreCase);
            if (!m.Success) return sql;
            using (SqliteCommand cmd = new SqliteCommand("select group_concat('\"'||name||'\"') from pragma_table_info('" + m.Groups[1].Value + "') where pk=0", ((SqlServerConnection)DbConnection).Inner))
            {
                return m.Value + " (" + cmd.ExecuteScalar() + ")" + sql.Substring(m.Length);
            }
        }
    }
}
