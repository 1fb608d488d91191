using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 扩展方法标记属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class ExtMethodAttribute : Attribute
    {
        /// <summary>
        /// 是否允许通过URL访问
        /// </summary>
        public bool AllowUrlAccess = true;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_AllowUrlAccess">是否允许通过URL访问</param>
        public ExtMethodAttribute(bool _AllowUrlAccess)
        {
            // This is the only constructor, so the field default of true is always replaced by the
            // argument.
            AllowUrlAccess = _AllowUrlAccess;
        }
    }
}
