using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 角色权限点标记属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class AuthRoleAttribute : Attribute
    {
        /// <summary>
        /// 描述权限点名称
        /// </summary>
        public string Description = string.Empty;
        /// <summary>
        /// 继承自
        /// </summary>
        public string Inherit = string.Empty;

        /// <summary>
        /// 初始化
        /// </summary>
        public AuthRoleAttribute()
        {
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_Description">描述权限点名称</param>
        public AuthRoleAttribute(string _Description)
        {
            // Inherit stays an empty string here and in the parameterless constructor. Both fields
            // default to empty, never null.
            Description = _Description;
        }
    }
}
