// Stand-in for SQL Server: puts SqlServerFactory into the "System.Data.SqlClient" row of the provider table of
// DbProviderFactories (Mono ignores <system.data> in config files). Listed as an HttpModule in Web.config;
// the tests call Register() themselves.
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Web;

namespace QuareNor.Stubs.SqlServer
{
    public sealed class SqlServerStandIn : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            Register();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// 使DbProviderFactories.GetFactory("System.Data.SqlClient")返回SqlServerFactory
        /// </summary>
        public static void Register()
        {
            DbProviderFactories.GetFactoryClasses();
            DataTable table = (DataTable)typeof(DbProviderFactories).GetField("_providerTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            DataColumn column = table.Columns["AssemblyQualifiedName"];
            DataRow row = table.Rows.Find("System.Data.SqlClient");
            string name = typeof(SqlServerFactory).AssemblyQualifiedName;
            if (!name.Equals(row[column]))
            {
                column.ReadOnly = false;
                row[column] = name;
            }
        }
    }
}
