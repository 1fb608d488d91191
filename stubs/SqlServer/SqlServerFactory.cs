// Stand-in for SQL Server: the provider factory taken in the place of SqlClientFactory; its connections,
// commands and adapters run the T-SQL on a SQLite file (Mono.Data.Sqlite).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace QuareNor.Stubs.SqlServer
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerConnection();
        }

        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new SqlServerDataAdapter();
        }
    }

    /// <summary>
    /// 以SqlServerCommand填充DataTable
    /// </summary>
    public sealed class SqlServerDataAdapter : DbDataAdapter
    {
    }
}
