namespace QuareNor.Safe
{
    /// <summary>
    /// 配置基类：配置目录与数据库连接，由 SiteConfig / WebConfig 加载配置文件时赋值
    /// </summary>
    public class IConfig
    {
        protected static string _configpath = null;
        protected static string _dbtype;
        protected static string _connectionstring;
        protected static string _dbname;

        /// <summary>
        /// 配置文件目录（以路径分隔符结尾）
        /// </summary>
        public static string ConfigPath { get { return _configpath; } }

        /// <summary>
        /// 数据库驱动名称，如 System.Data.SqlClient
        /// </summary>
        public static string DbType { get { return _dbtype; } }

        /// <summary>
        /// 数据库连接字符串（已解密）
        /// </summary>
        public static string ConnectionString { get { return _connectionstring; } }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public static string DbName { get { return _dbname; } }
    }
}
