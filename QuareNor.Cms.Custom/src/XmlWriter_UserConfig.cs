/*
 * Edits user.config under one static lock: Update replaces XPath-addressed nodes and then calls
 * UserConfig.InitConfig, while the three field methods add, change or remove item elements under
 * /users/fields, keyed by their name attribute, and then call UserConfig.InitFields. Each method
 * loads the file fresh, saves only after every edit succeeded, and only then passes the document
 * on; any exception is logged and returned as false.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 用户系统配置文件Xml写入类
    /// </summary>
    public class XmlWriter_UserConfig
    {
        /// <summary>
        /// 线程锁定辅助对象
        /// </summary>
        static object lockHelper = new object();

        /// <summary>
        /// 更新配置
        /// </summary>
        /// <param name="keyValueList">键值对应的List</param>
        public static bool Update(List<NameValue> keyValueList)
        {
            try
            {
                lock (lockHelper)
                {
                    // An empty list returns true without reading the file or calling UserConfig.
                    if (keyValueList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "user.config");
                    foreach (NameValue nameValue in keyValueList)
                    {
                        // First match of the XPath in Name only; a path matching nothing is
                        // skipped.
                        XmlNode rootNode = myDoc.SelectSingleNode(nameValue.Name);
                        if (rootNode != null)
                        {
                            // Value is parsed as markup, so malformed text throws before Save and
                            // the file keeps its old content.
                            rootNode.InnerXml = nameValue.Value;
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "user.config");
                    UserConfig.InitConfig(myDoc);
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_UserConfig), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 增加扩展配置
        /// </summary>
        /// <param name="keyValueList">键值对应的List</param>
        public static bool AppendFields(List<Model_UserField> keyValueList)
        {
            try
            {
                lock (lockHelper)
                {
                    if (keyValueList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "user.config");
                    // All new items are appended to this node, after the existing ones.
                    XmlNode feildsNode = myDoc.SelectSingleNode("/users/fields");
                    foreach (Model_UserField nameValue in keyValueList)
                    {
                        // Existing names are left untouched, so with duplicate names in one call
                        // the first entry is added and later ones are skipped; e.g. two entries
                        // named "age" produce one item carrying the first entry's type and text.
                        XmlNode rootNode = myDoc.SelectSingleNode("/users/fields/item[@name='" + nameValue.fieldName + "']");
                        if (rootNode == null)
                        {
                            // An item stores its name and type as attributes and fieldTrueName as
                            // its text.
                            XmlElement xmlNode = myDoc.CreateElement("item");
                            xmlNode.SetAttribute("name", nameValue.fieldName);
                            xmlNode.SetAttribute("type", nameValue.fieldType);
                            xmlNode.InnerText=nameValue.fieldTrueName;
                            feildsNode.AppendChild(xmlNode);
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "user.config");
                    // InitFields runs only after Save succeeds; if saving throws, the catch
                    // returns false and InitFields is not called.
                    UserConfig.InitFields(myDoc);
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_UserConfig), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 更新扩展配置
        /// </summary>
        /// <param name="keyValueList">键值对应的List</param>
        public static bool UpdateFields(List<Model_UserField> keyValueList)
        {
            try
            {
                lock (lockHelper)
                {
                    if (keyValueList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "user.config");
                    foreach (Model_UserField nameValue in keyValueList)
                    {
                        // Fields whose name is not in the file are ignored; this method never adds
                        // items.
                        XmlNode rootNode = myDoc.SelectSingleNode("/users/fields/item[@name='" + nameValue.fieldName + "']");
                        if (rootNode != null)
                        {
                            // The selected item is an element, so the cast holds; the name
                            // attribute stays as it is and only type and text change.
                            XmlElement xmlNode = (XmlElement)rootNode;
                            xmlNode.SetAttribute("type", nameValue.fieldType);
                            // Setting InnerText replaces any child content of the item with plain
                            // text.
                            xmlNode.InnerText = nameValue.fieldTrueName;
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "user.config");
                    UserConfig.InitFields(myDoc);
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_UserConfig), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除扩展配置
        /// </summary>
        /// <param name="keyList">Key的List</param>
        public static bool DeleteFields(List<string> keyList)
        {
            try
            {
                lock (lockHelper)
                {
                    if (keyList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "user.config");
                    // Parent of every item; removal goes through it because matched items are its
                    // direct children.
                    XmlNode fieldsNode=myDoc.SelectSingleNode("/users/fields");
                    foreach (string key in keyList)
                    {
                        // Only the first item with this name is removed; keys not present are
                        // ignored.
                        XmlNode rootNode = myDoc.SelectSingleNode("/users/fields/item[@name='" + key + "']");
                        if (rootNode != null)
                        {
                            fieldsNode.RemoveChild(rootNode);
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "user.config");
                    // InitFields receives the document after the deletions are saved.
                    UserConfig.InitFields(myDoc);
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_UserConfig), ex);
                return false;
            }
            return true;
        }
    }
}
