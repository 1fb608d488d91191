namespace QuareNor.Cms.Custom
{
    /// <summary>
    ///编码格式
    /// </summary>
    public class Type_Encoding
    {
        /// <summary>
        /// Lower-case encoding names matching the two values listed for SiteConfig.SiteEncoding.
        /// </summary>
        public const string utf8 = "utf-8";     //UTF-8
        public const string gb2312 = "gb2312";  //GB2312

    }
}
