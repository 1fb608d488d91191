namespace QuareNor.Cms.Custom
{
    /// <summary>
    ///缓存类型
    /// </summary>
    public class Type_Cache
    {
        /// <summary>
        /// Cache kind names; "file" also equals Type_FieldHtml.fileType, so only the class tells
        /// them apart.
        /// </summary>
        public const string fileType = "file";          //文件缓存
        public const string dataType = "data";          //对象缓存

    }
}
