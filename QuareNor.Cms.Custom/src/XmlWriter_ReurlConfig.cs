/*
 * Maintains reurl.config, which holds URL rewrite rules as rewrite elements under /reurl/urls,
 * keyed by their name attribute. One static lock serialises every method, and each one loads the
 * file, edits it in memory, and saves it only when the whole batch went through; any exception is
 * logged and returned as false. Update replaces arbitrary nodes by XPath, while the other three
 * methods add, change or remove rewrite elements by name. Nothing is called with the document
 * after saving.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 地址重写规则配置文件Xml写入类
    /// </summary>
    public class XmlWriter_ReurlConfig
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
                    // An empty list returns true before the file is read; a null list throws here
                    // and comes back as false through the catch.
                    if (keyValueList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "reurl.config");
                    foreach (NameValue nameValue in keyValueList)
                    {
                        // Only the first node matching the XPath in Name is replaced; unmatched
                        // paths are ignored.
                        XmlNode rootNode = myDoc.SelectSingleNode(nameValue.Name);
                        if (rootNode != null)
                        {
                            rootNode.InnerXml = nameValue.Value;
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "reurl.config");
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_ReurlConfig), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 增加地址重写规则
        /// </summary>
        /// <param name="urlList">地址重写规则的list</param>
        public static bool AppendUrls(List<Model_URLRewrite> urlList)
        {
            try
            {
                lock (lockHelper)
                {
                    if (urlList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "reurl.config");
                    // Parent for new rules; existing rules found below it are re-appended to it.
                    XmlNode rootNode = myDoc.SelectSingleNode("/reurl/urls");
                    foreach (Model_URLRewrite url in urlList)
                    {
                        // The name is placed inside single quotes in the XPath, e.g. name "news"
                        // gives /reurl/urls/rewrite[@name='news'].
                        XmlNode _rootNode = myDoc.SelectSingleNode("/reurl/urls/rewrite[@name='" + url.Name + "']");
                        if (_rootNode != null)
                        {
                            // Each of the five attributes must already exist on the found element;
                            // a missing one throws, which the catch turns into false with the file
                            // left unsaved.
                            _rootNode.Attributes["name"].Value = url.Name;
                            _rootNode.Attributes["pattern"].Value = url.Pattern;
                            _rootNode.Attributes["page"].Value = url.Page;
                            _rootNode.Attributes["querystring"].Value = url.QueryString;
                            // RequestArgs is stored as lower-cased text, so a value that prints as
                            // True is written as true.
                            _rootNode.Attributes["requestargs"].Value = url.RequestArgs.ToString().ToLower();
                            // AppendChild on a node already under this parent moves it, so an
                            // updated rule becomes the last rule in the list.
                            rootNode.AppendChild(_rootNode);
                        }
                        else
                        {
                            // New rules get all five attributes and go after the existing ones.
                            // With duplicate names in one call, the first entry creates the
                            // element and the next finds and overwrites it, so the last entry's
                            // values win.
                            XmlElement xmlNode = myDoc.CreateElement("rewrite");
                            xmlNode.SetAttribute("name", url.Name);
                            xmlNode.SetAttribute("pattern", url.Pattern);
                            xmlNode.SetAttribute("page", url.Page);
                            xmlNode.SetAttribute("querystring", url.QueryString);
                            xmlNode.SetAttribute("requestargs", url.RequestArgs.ToString().ToLower());
                            rootNode.AppendChild(xmlNode);
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "reurl.config");
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_ReurlConfig), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 更新地址重写规则
        /// </summary>
        /// <param name="urlList">地址重写规则的list</param>
        public static bool UpdateUrls(List<Model_URLRewrite> urlList)
        {
            try
            {
                lock (lockHelper)
                {
                    if (urlList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "reurl.config");
                    // Rules whose name is not in the file are skipped, so this never adds a rule
                    // and leaves each rule's position unchanged.
                    foreach (Model_URLRewrite url in urlList)
                    {
                        XmlNode rootNode = myDoc.SelectSingleNode("/reurl/urls/rewrite[@name='" + url.Name + "']");
                        if (rootNode != null)
                        {
                            // Name is written back with the same value it was found by; only
                            // pattern, page, querystring and requestargs really change.
                            rootNode.Attributes["name"].Value = url.Name;
                            rootNode.Attributes["pattern"].Value = url.Pattern;
                            rootNode.Attributes["page"].Value = url.Page;
                            rootNode.Attributes["querystring"].Value = url.QueryString;
                            rootNode.Attributes["requestargs"].Value = url.RequestArgs.ToString().ToLower();
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "reurl.config");
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_ReurlConfig), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除地址重写规则
        /// </summary>
        /// <param name="urlList">地址的List</param>
        public static bool DeleteUrls(List<string> urlList)
        {
            try
            {
                lock (lockHelper)
                {
                    if (urlList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "reurl.config");
                    XmlNode rootNode = myDoc.SelectSingleNode("/reurl/urls");
                    foreach (string url in urlList)
                    {
                        // Only the first rule with this name is removed; names not present are
                        // ignored.
                        XmlNode _rootNode = myDoc.SelectSingleNode("/reurl/urls/rewrite[@name='" + url + "']");
                        if (_rootNode != null)
                        {
                            // Removal goes through the /reurl/urls node because the matched rule
                            // is its direct child.
                            rootNode.RemoveChild(_rootNode);
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "reurl.config");
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_ReurlConfig), ex);
                return false;
            }
            return true;
        }
    }
}
