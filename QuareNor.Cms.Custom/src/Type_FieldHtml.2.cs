using QuareNor.Safe;
namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// html的元素
    /// </summary>
    public class Type_FieldHtml
    {
        /// <summary>
        /// 单行文本框
        /// </summary>
        public const string textType = "text";
        /// <summary>
        /// 多行文本框
        /// </summary>
        public const string textareaType = "textarea";
        /// <summary>
        /// 编辑器
        /// </summary>
        public const string editerType = "editer";
        /// <summary>
        /// 时间
        /// </summary>
        public const string datetimeType = "datetime";
        /// <summary>
        /// 下拉列表框
        /// </summary>
        public const string dropdownlistType = "dropdownlist";
        /// <summary>
        /// 单文件上传
        /// </summary>
        public const string fileType = "file";
        /// <summary>
        /// 单图片上传
        /// </summary>
        public const string imageType = "image";
        /// <summary>
        /// 多图片上传
        /// </summary>
        public const string piclistType = "piclist";
        /// <summary>
        /// 单选按钮
        /// </summary>
        public const string radioType = "radio";
        /// <summary>
        /// 复选框
        /// </summary>
        public const string checkboxType = "checkbox";
        /// <summary>
        /// 隐藏
        /// </summary>
        public const string hiddenType = "hidden";
        /// <summary>
        /// Baidu地图
        /// </summary>
        public const string mapType = "map";
    }
}
