using QuareNor.Database.Utility;

namespace QuareNor.Database.Entity.Utility
{
    /// <summary>
    /// Access(System.Data.OleDb)数据库操作类
    /// </summary>
    public class DbHelperOleDb : IDbHelper
    {
    }

    /// <summary>
    /// SQL Server(System.Data.SqlClient)数据库操作类
    /// </summary>
    public class DbHelperSQL : IDbHelper
    {
    }

    /// <summary>
    /// MySQL(MySql.Data.MySqlClient)数据库操作类
    /// </summary>
    public class DbHelperMySQL : IDbHelper
    {
    }

    /// <summary>
    /// Oracle(System.Data.OracleClient)数据库操作类
    /// </summary>
    public class DbHelperOracle : IDbHelper
    {
    }
}
