/*
 * Class attribute that holds a database table name, prefixed with SiteConfig.TablePrefix unless
 * the flag "NoPrefix" is passed. The prefix is read when the attribute object is constructed,
 * which first triggers SiteConfig loading.
 */
using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 实体类数据库表名自动获取特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string TableName = string.Empty;

        public TableAttribute(string _TableName)
        {
            TableName = SiteConfig.TablePrefix + _TableName;
        }

        public TableAttribute(string _TableName, string _PrefixFlag)
        {
            // The match is exact and case-sensitive; any other flag value still adds the prefix.
            if (_PrefixFlag == "NoPrefix")
            {
                TableName = _TableName;
            }
            else
            {
                TableName = SiteConfig.TablePrefix + _TableName;
            }
        }

        public static TableAttribute GetTableName(Type type)
        {
            // inherit is false, so attributes on base classes are ignored. Returns null when the
            // type has none.
            object[] attrs = type.GetCustomAttributes(typeof(TableAttribute), false);
            if (attrs.Length > 0)
            {
                foreach (object attr in attrs)
                {
                    if (attr is TableAttribute)
                    {
                        return attr as TableAttribute;
                    }
                }
            }
            return null;
        }

    }
}
