namespace QuareNor.Database
{
    /// <summary>
    /// 数据库信息
    /// </summary>
    public class DbInfo
    {
        /// <summary>
        /// 数据库信息
        /// </summary>
        /// <param name="dbType">数据提供程序名称 如：System.Data.SqlClient</param>
        /// <param name="connectionString">连接字符串</param>
        public DbInfo(string dbType, string connectionString)
        {
            DbType = dbType;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// 数据提供程序名称
        /// </summary>
        public string DbType { get; private set; }

        /// <summary>
        /// 连接字符串
        /// </summary>
        public string ConnectionString { get; private set; }
    }
}
