/*
 * Marks properties with per-column flags (identity, modify condition, allowing undefined values,
 * read-only or undefined for database access) and offers two lookups that read the marker back
 * from a property or a field through reflection. Both lookups return the first matching instance
 * or null, so callers that read the flags must handle a member with no marker.
 */
using System;
using System.Reflection;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 栏目字段属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FieldAttribute : Attribute
    {
        /// <summary>
        /// 是否设置为标识列
        /// </summary>
        public bool IsIdentity = false;
        /// <summary>
        /// 是否在修改时作为修改条件
        /// </summary>
        public bool IsModifyWhere = false;
        /// <summary>
        /// 是否允许修改值为未定义的项
        /// </summary>
        public bool IsAllowModifyUndefined = false;
        /// <summary>
        /// 是否只可作为数据库访问的只读属性
        /// </summary>
        public bool IsDbReadonly = false;
        /// <summary>
        /// 是否属于数据库访问未定义的属性
        /// </summary>
        public bool IsDbUndefined = false;


        /// <summary>
        /// 从属性获取栏目字段属性
        /// </summary>
        /// <param name="pInfo"></param>
        /// <returns></returns>
        public static FieldAttribute GetFieldAttribute(PropertyInfo pInfo)
        {
            // The type filter passed here means every returned element is a FieldAttribute, and
            // the true argument asks for inherited markers too.
            object[] feildAttrs = pInfo.GetCustomAttributes(typeof(FieldAttribute), true);
            if (feildAttrs.Length > 0)
                foreach (object feildAttr in feildAttrs)
                {
                    if (feildAttr is FieldAttribute)
                    {
                        return feildAttr as FieldAttribute;
                    }
                }
            // Reached when the member carries no marker; null, not a default instance, is
            // returned.
            return null;
        }
        /// <summary>
        /// 从字段获取栏目字段属性
        /// </summary>
        /// <param name="fInfo"></param>
        /// <returns></returns>
        public static FieldAttribute GetFieldAttribute(FieldInfo fInfo)
        {
            // Same lookup as the property overload, applied to a field.
            object[] feildAttrs = fInfo.GetCustomAttributes(typeof(FieldAttribute), true);
            if (feildAttrs.Length > 0)
                foreach (object feildAttr in feildAttrs)
                {
                    if (feildAttr is FieldAttribute)
                    {
                        return feildAttr as FieldAttribute;
                    }
                }
            return null;
        }
    }
}
