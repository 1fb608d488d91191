/*
 * Static shortcuts that build DbParameter objects by passing the shared DbHelper.dbinfo to
 * DbProvider.MakeParam, so callers give only a name and either a value or a type and size.
 */
using System.Data;
using System.Data.Common;

namespace QuareNor.Database.Common.Simple
{
    /// <summary>
    /// 参数帮助类
    /// </summary>
    public abstract class ParamHelper
    {
        /// <summary>
        /// 根据参数名和值得到一个IDataParameter
        /// </summary>
        public static DbParameter MakeParam(string paraName, object objValue)
        {
            // DbHelper.dbinfo is read on every call, so each parameter follows its current value.
            return DbProvider.MakeParam(DbHelper.dbinfo,paraName, objValue);
        }
        /// <summary>
        /// 根据输出参数类型生成参数
        /// </summary>
        public static DbParameter MakeParam(string paraName, DbType dType, int dSize)
        {
            // The type and size are passed through unchanged.
            return DbProvider.MakeParam(DbHelper.dbinfo, paraName, dType, dSize);
        }
    }
}
