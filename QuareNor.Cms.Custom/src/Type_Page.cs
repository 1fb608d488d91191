using System;
using QuareNor.Safe;
namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 页面的枚举类型
    /// </summary>
    public class Type_Page
    {
        /// <summary>
        /// Aspx
        /// </summary>
        public const int Aspx = 0;
        /// <summary>
        /// 首页
        /// </summary>
        public const int Index = 1;
        /// <summary>
        /// 栏目页
        /// </summary>
        public const int List = 2;
        /// <summary>
        /// 内容页
        /// </summary>
        public const int Show = 3;
    }
}
