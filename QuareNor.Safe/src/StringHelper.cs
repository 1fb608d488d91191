/*
 * Doubles single quotes so a value can sit inside a quoted SQL literal; null gives an empty
 * string.
 */
namespace QuareNor.Safe
{
    /// <summary>
    /// 字符串安全处理
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// 过滤SQL字符串值：单引号转为两个单引号（不加外围引号）
        /// </summary>
        public static string SqlFilter(string str)
        {
            return str == null ? "" : str.Replace("'", "''");
        }
    }
}
