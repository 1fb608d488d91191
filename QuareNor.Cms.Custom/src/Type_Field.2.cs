using QuareNor.Safe;
namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 字段的类型
    /// </summary>
    public class Type_Field
    {
        /// <summary>
        /// 字符串类型
        /// </summary>
        public const string stringType =    "string";
        /// <summary>
        /// 整型
        /// </summary>
        public const string integerType =   "integer";
        /// <summary>
        /// 日期类型
        /// </summary>
        public const string datetimeType =  "datetime";
    }
}
