using System.Data.Common;

namespace QuareNor.Database.Common
{
    /// <summary>
    /// SQL语句及其参数
    /// </summary>
    public class DbParamInfo
    {
        /// <summary>
        /// SQL语句及其参数
        /// </summary>
        /// <param name="sqlString">SQL语句</param>
        /// <param name="parameterArray">参数数组，可为null</param>
        public DbParamInfo(string sqlString, DbParameter[] parameterArray)
        {
            SqlString = sqlString;
            ParameterArray = parameterArray;
        }

        /// <summary>
        /// SQL语句
        /// </summary>
        public string SqlString { get; private set; }

        /// <summary>
        /// 参数数组
        /// </summary>
        public DbParameter[] ParameterArray { get; private set; }
    }
}
