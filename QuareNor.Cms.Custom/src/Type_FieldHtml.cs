/*
 * String constants naming the editor used for each field kind, compared as plain strings.
 * "datetime" equals Type_Field.datetimeType and "file" equals Type_Cache.fileType, so a bare value
 * does not show which set it came from.
 */
namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 编辑器类型
    /// </summary>
    public class Type_FieldHtml
    {
        public const string textType = "text";                  //单行文本
        public const string textareaType = "textarea";          //多行文本
        public const string goodsarrType = "goodsarr";          //商品信息
        public const string sediterType = "sediter";            //简单编辑器
        public const string cediterType = "cediter";            //强大编辑器
        public const string datetimeType = "datetime";          //日期编辑器
        public const string dropdownlistType = "dropdownlist";  //分类编辑器
        public const string fileType = "file";                  //文件编辑
        public const string imageType = "image";                //图片编辑
        public const string piclistType = "piclist";            //图片集合
        public const string radioType = "radio";                //选项按钮
        public const string checkboxType = "checkbox";          //多选按钮
        public const string hiddenType = "hidden";              //隐藏
        public const string mapType = "map";                    //地图编辑
        public const string relateType = "relate";              //相关文档    

    }
}
