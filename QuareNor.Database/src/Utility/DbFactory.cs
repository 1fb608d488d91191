/*
 * Builds one IDbHelper for the whole process, picking the implementation class from the configured
 * provider name and creating it by reflection. GetInstance then returns that same object to every
 * caller.
 */
namespace QuareNor.Database.Utility
{
    public abstract class DbFactory
    {
        private static IDbHelper dbInstance;
        /// <summary>
        /// 数据库信息
        /// </summary>
        public static readonly DbInfo dbinfo;
        /// <summary>
        /// Runs once, before dbinfo or GetInstance is first used; if it throws, every later access
        /// raises TypeInitializationException.
        /// </summary>
        static DbFactory()
        {
            dbinfo = new DbInfo(Safe.IConfig.DbType, Safe.IConfig.ConnectionString);

            string NameSpace = "QuareNor.Database";
            string ClassInstance = "";

            switch (dbinfo.DbType)
            {
                case "System.Data.OleDb":
                    ClassInstance = "Entity.Utility.DbHelperOleDb";
                    break;
                case "System.Data.SqlClient":
                    ClassInstance = "Entity.Utility.DbHelperSQL";
                    break;
                case "MySql.Data.MySqlClient":
                    ClassInstance = "Entity.Utility.DbHelperMySQL";
                    break;
                case "System.Data.OracleClient":
                    ClassInstance = "Entity.Utility.DbHelperOracle";
                    break;
                // An unrecognised provider name falls back to the OleDb helper.
                default:
                    ClassInstance = "Entity.Utility.DbHelperOleDb";
                    break;
            }

            // For "MySql.Data.MySqlClient" this gives
            // "QuareNor.Database.Entity.Utility.DbHelperMySQL".
            string AccessName = NameSpace + "." + ClassInstance;

            // CreateInstance returns null when no type has that name, and the cast keeps the null,
            // so GetInstance would return null.
            dbInstance = (IDbHelper)System.Reflection.Assembly.Load(NameSpace).CreateInstance(AccessName);
        }
        public static IDbHelper GetInstance()
        {
            return dbInstance;
        }
    }
}
