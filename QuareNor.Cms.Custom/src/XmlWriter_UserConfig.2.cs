/*
 * Edits user.config under one lock shared by all four methods. The generic update sets
 * XPath-addressed nodes and refreshes UserConfig through InitConfig. The three field methods add,
 * change or remove item elements under /users/fields, matched by their name attribute, and refresh
 * through InitFields. Each method loads the file fresh, saves it and then reloads the cache from
 * the saved document; any exception is logged and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Common;
using QuareNor.Safe;
namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// user.config写入类
    /// </summary>
    public class XmlWriter_UserConfig
    {
        #region 更新操作
        /// <summary>
        /// One lock for every method here, so general updates and field edits through this class
        /// never interleave.
        /// </summary>
        private static object lockHelper = new object();

        /// <summary>
        /// 通用的XML资源的更新
        /// </summary>
        /// <param name="keyValueList">XmlNode路径和要更新该路径的值List集合</param>
        /// <returns>保存成功返回True</returns>
        public static bool Update(List<NameValue> keyValueList)
        {           
            lock (lockHelper)
            {
                try
                {
                    // An empty list returns true without touching the file.
                    if (keyValueList.Count > 0)
                    {
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "user.config");
                        foreach (NameValue keyValue in keyValueList)
                        {
                            // Paths that match no node are skipped; values are set as InnerXml and
                            // parsed as markup.
                            XmlNode node = doc.SelectSingleNode(keyValue.Name);
                            if (node != null)
                                node.InnerXml = keyValue.Value;
                        }
                        doc.Save(IConfig.ConfigPath + "user.config");
                        // The general update refreshes through InitConfig, while the field methods
                        // use InitFields.
                        UserConfig.InitConfig(doc);
                        doc = null;
                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_UserConfig), ex);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 自定义字段的更新操作

        /// <summary>
        /// 添加自定义字段
        /// </summary>
        /// <param name="keyValueList">XmlNode路径和要更新该路径的值List集合</param>
        /// <returns>保存成功返回True</returns>
        public static bool AppendFields(List<Model_UserField> keyValueList)
        {
            lock (lockHelper)
            {
                try
                {
                    // An empty list returns true with no file access.
                    if (keyValueList.Count > 0)
                    {
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "user.config");

                        // If /users/fields is absent, AppendChild below throws and the method
                        // returns false.
                        XmlNode routrNode = doc.SelectSingleNode("/users/fields");

                        foreach (Model_UserField keyValue in keyValueList)
                        {
                            XmlNode node = doc.SelectSingleNode("/users/fields/item[@name='" + keyValue.fieldName + "']");
                            // A name that already exists is skipped, leaving the original item
                            // untouched.
                            if (node == null)
                            {
                                // Produces an item element whose name and type attributes come
                                // from the model and whose text is the display label.
                                XmlElement element = doc.CreateElement("item");
                                element.SetAttribute("name", keyValue.fieldName);
                                element.SetAttribute("type", keyValue.fieldType);
                                element.InnerText = keyValue.fieldTrueName;
                                routrNode.AppendChild(element);
                            }
                        }
                        // The file is saved and fields reloaded even when every name already
                        // existed.
                        doc.Save(IConfig.ConfigPath + "user.config");
                        UserConfig.InitFields(doc);
                        doc = null;

                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_UserConfig), ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 更新添加自定义字段
        /// </summary>
        /// <param name="keyValueList">XmlNode路径和要更新该路径的值List集合</param>
        /// <returns>保存成功返回True</returns>
        public static bool UpdateFields(List<Model_UserField> keyValueList)
        {
            lock (lockHelper)
            {
                try
                {
                    if (keyValueList.Count > 0)
                    {
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "user.config");
                        foreach (Model_UserField keyValue in keyValueList)
                        {
                            XmlNode node = doc.SelectSingleNode("/users/fields/item[@name='" + keyValue.fieldName + "']");
                            // Unmatched names are skipped; this method only changes existing items
                            // and never creates one.
                            if (node != null)
                            {
                                XmlElement element = (XmlElement)node;
                                element.SetAttribute("type", keyValue.fieldType);
                                // Replaces the type and label; the name attribute stays as the
                                // key.
                                element.InnerText = keyValue.fieldTrueName;
                            }
                        }
                        doc.Save(IConfig.ConfigPath + "user.config");
                        UserConfig.InitFields(doc);
                        doc = null;
                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_UserConfig), ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 删除自定义字段
        /// </summary>
        /// <param name="keyList">XmlNode路径List集合</param>
        /// <returns>成功返回True</returns>
        public static bool DeleteFields(List<string> keyList)
        {
            lock (lockHelper)
            {
                try
                {
                    // An empty list returns true with no file access.
                    if (keyList.Count > 0)
                    {
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "user.config");
                        XmlNode routrNode = doc.SelectSingleNode("/users/fields");
                        foreach (string key in keyList)
                        {
                            XmlNode node = doc.SelectSingleNode("/users/fields/item[@name='" + key + "']");
                            // Names not present in the file are ignored.
                            if (node != null)
                            {
                                // The XPath only matches direct children of /users/fields, so
                                // removing from routrNode is valid.
                                routrNode.RemoveChild(node);
                            }
                        }
                        doc.Save(IConfig.ConfigPath + "user.config");
                        // The field cache is rebuilt from the saved document so deleted fields
                        // drop out immediately.
                        UserConfig.InitFields(doc);
                        doc = null;
                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_UserConfig), ex);
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
