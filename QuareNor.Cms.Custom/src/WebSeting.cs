/*
 * Edits site.config in place and refreshes WebConfig's cache from the edited document. Each public
 * method loads the file from IConfig.ConfigPath, changes nodes and saves it to the same path. It
 * then passes the in-memory document to the matching WebConfig reader (and, for Update, to
 * SiteConfig), so nothing is read twice. Errors are caught and their message returned; an empty
 * string means success, including when no arguments are given. The field and SQL methods locate
 * items through FindItem, so names match without regard to case.
 */
using System;
using System.Xml;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 站点设置
    /// </summary>
    public class WebSeting
    {
        /// <summary>
        /// 按节点更新配置XML文件内容
        /// </summary>
        /// <param name="args">NameValue(XPath路径，内容值)</param>
        /// <returns></returns>
        public static string Update(params NameValue[] args)
        {
            string msg = "";
            try
            {
                // args.Length is read inside the try, so a null array returns an error message
                // instead of throwing.
                if (args.Length > 0)
                {
                    XmlDataDocument document = new XmlDataDocument();
                    document.Load(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);

                    foreach (NameValue nv in args)
                    {
                        // Each Name is an XPath such as /configs/sitename; paths that match
                        // nothing are skipped without an error.
                        XmlNode xmln = document.SelectSingleNode(nv.Name);
                        if (xmln != null)
                        {
                            // The value is parsed as XML markup. A bare & or < throws XmlException
                            // before Save and leaves the file unchanged, while text containing
                            // <b>x</b> becomes a child element.
                            xmln.InnerXml = nv.Value;
                        }
                    }

                    // The file is saved before the caches are refreshed. If InitConfig then throws
                    // on the new content, the change stays on disk, the message is returned and
                    // the cached fields are only partly updated.
                    document.Save(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);
                    WebConfig.InitConfig(document);
                    // SiteConfig reads the same saved document, so both caches see the new values.
                    SiteConfig.InitConfig(document);
                    document = null;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 添加用户字段
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static string AddUserFields(params NameValue[] args)
        {
            string msg = "";
            try
            {
                if (args.Length > 0)
                {
                    XmlDataDocument document = new XmlDataDocument();
                    document.Load(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);

                    // If users/fields is missing, FindItem returns null and AppendChild on the
                    // null node throws; the exception is caught and reported.
                    XmlNode node = document.SelectSingleNode("/configs/users/fields");
                    foreach (NameValue nv in args)
                    {
                        XmlNode xmln = FindItem(document, "/configs/users/fields", nv.Name);
                        // Existing names are left as they are, not updated. New items go straight
                        // into the document, so a name repeated later in args, even in another
                        // case, is found and skipped.
                        if (xmln == null)
                        {
                            XmlElement element = document.CreateElement("item");
                            element.SetAttribute("name", nv.Name);
                            // InnerText escapes markup, but InitUserFields reads InnerXml, so a
                            // value of a&b is read back as a&amp;b.
                            element.InnerText = nv.Value;
                            node.AppendChild(element);
                        }
                    }

                    document.Save(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);
                    WebConfig.InitUserFields(document);
                    document = null;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 更新用户字段
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static string UpdateUserFields(params NameValue[] args)
        {
            string msg = "";
            try
            {
                if (args.Length > 0)
                {
                    XmlDataDocument document = new XmlDataDocument();
                    document.Load(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);

                    foreach (NameValue nv in args)
                    {
                        XmlNode xmln = FindItem(document, "/configs/users/fields", nv.Name);
                        if (xmln != null)
                        {
                            // The cast holds because FindItem returns only element nodes. Names
                            // that are not found are ignored and nothing is added.
                            XmlElement element = (XmlElement)xmln;
                            element.InnerText = nv.Value;
                        }
                    }

                    document.Save(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);
                    WebConfig.InitUserFields(document);
                    document = null;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 删除用户字段
        /// </summary>
        /// <param name="fieldNames"></param>
        /// <returns></returns>
        public static string DeleteUserFields(params string[] fieldNames)
        {
            string msg = "";
            try
            {
                if (fieldNames.Length > 0)
                {
                    XmlDataDocument document = new XmlDataDocument();
                    document.Load(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);

                    XmlNode node = document.SelectSingleNode("/configs/users/fields");
                    foreach (string item in fieldNames)
                    {
                        XmlNode xmln = FindItem(document, "/configs/users/fields", item);
                        if (xmln != null)
                        {
                            // Only the first matching item is removed for each name; RemoveChild
                            // works because FindItem returns a direct child of this same fields
                            // node.
                            node.RemoveChild(xmln);
                        }
                    }

                    document.Save(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);
                    WebConfig.InitUserFields(document);
                    document = null;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 自定义SQL键值增加
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string AddSqlKeyValues(params NameValue[] args)
        {
            string msg = "";
            try
            {
                if (args.Length > 0)
                {
                    XmlDataDocument document = new XmlDataDocument();
                    document.Load(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);

                    XmlNode node = document.SelectSingleNode("/configs/db/sql");
                    foreach (NameValue nv in args)
                    {
                        // Names match without regard to case, as the loader lower-cases keys.
                        XmlNode xmln = FindItem(document, "/configs/db/sql", nv.Name);
                        if (xmln == null)
                        {
                            XmlElement element = document.CreateElement("item");
                            // The name is stored in the case given; InitSqlKeyValues lower-cases
                            // it when the map is rebuilt.
                            element.SetAttribute("name", nv.Name);
                            element.InnerText = nv.Value;
                            node.AppendChild(element);
                        }
                    }

                    document.Save(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);
                    WebConfig.InitSqlKeyValues(document);
                    document = null;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 自定义SQL键值更新
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string UpdateSqlKeyValues(params NameValue[] args)
        {
            string msg = "";
            try
            {
                if (args.Length > 0)
                {
                    XmlDataDocument document = new XmlDataDocument();
                    document.Load(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);

                    foreach (NameValue nv in args)
                    {
                        XmlNode xmln = FindItem(document, "/configs/db/sql", nv.Name);
                        if (xmln != null)
                        {
                            // Unlike Update, the value is set as InnerText, so it is stored
                            // escaped and InitSqlKeyValues reads it back as the same text.
                            xmln.InnerText = nv.Value;
                        }
                    }

                    document.Save(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);
                    WebConfig.InitSqlKeyValues(document);
                    document = null;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 自定义SQL键值删除
        /// </summary>
        /// <param name="sqlkeys"></param>
        /// <returns></returns>
        public static string DeleteSqlKeyValues(params string[] sqlKeys)
        {
            string msg = "";
            try
            {
                if (sqlKeys.Length > 0)
                {
                    XmlDataDocument document = new XmlDataDocument();
                    document.Load(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);

                    XmlNode node = document.SelectSingleNode("/configs/db/sql");
                    foreach (string item in sqlKeys)
                    {
                        XmlNode xmln = FindItem(document, "/configs/db/sql", item);
                        if (xmln != null)
                        {
                            // Each pass removes only the first item whose name matches ignoring
                            // case; another item with the same name in a different case remains
                            // until that name is passed again.
                            node.RemoveChild(xmln);
                        }
                    }

                    document.Save(QuareNor.Safe.IConfig.ConfigPath + WebConfig.configfilename);
                    WebConfig.InitSqlKeyValues(document);
                    document = null;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 按name属性查找item子节点
        /// </summary>
        private static XmlNode FindItem(XmlDocument document, string parentPath, string name)
        {
            // A missing parent path returns null instead of throwing, and every caller treats null
            // as not found.
            XmlNode parent = document.SelectSingleNode(parentPath);
            if (parent == null)
            {
                return null;
            }
            foreach (XmlNode item in parent.ChildNodes)
            {
                // Only element children named exactly "item" are considered, and the first one
                // whose name attribute matches (ignoring case) is returned.
                if (item.NodeType != XmlNodeType.Element || item.Name != "item") { continue; }
                // The loaders accept any case of the item tag, but this test needs exactly item,
                // so an Item element is loaded into the cache yet never found here for update or
                // delete.
                XmlAttribute attr = item.Attributes["name"];
                if (attr != null && string.Equals(attr.Value, name, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }
    }
}
