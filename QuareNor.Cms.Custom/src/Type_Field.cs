namespace QuareNor.Cms.Custom
{
    /// <summary>
    ///类型
    /// </summary>
    public class Type_Field
    {
        /// <summary>
        /// Data type names, kept apart from the editor types even though "datetime" appears in
        /// both.
        /// </summary>
        public const string stringType = "string";          //字符串
        public const string integerType = "integer";        //整数
        public const string datetimeType = "datetime";      //日期
        public const string decimalType = "decimal";        //小数

    }
}
