/*
 * Edits reurl.config, the XML file under IConfig.ConfigPath that holds the URL rewrite rules. Each
 * public method takes the shared lock, loads the whole file, changes it in memory and saves it
 * back. Any exception along the way is logged and turns into a false result. Because the save is
 * the last step, a failure part-way leaves the file as it was. An empty input list returns true
 * without opening the file. Rules are found by their name attribute under /reurl/urls, so that
 * name acts as each rule's key across the append, update and delete methods.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Common;
using QuareNor.Safe;
namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// reurl.config写入类
    /// </summary>
    public class XmlWriter_ReurlConfig
    {
        #region 更新操作
        /// <summary>
        /// One static lock shared by all four writers, so their load, modify and save cycles never
        /// interleave within this process. Without it, two concurrent saves could each write a
        /// document that lacks the other's change.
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
                    // A null list throws here inside the try, so it is logged and reported as
                    // false rather than escaping.
                    if (keyValueList.Count > 0)
                    {
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "reurl.config");
                        foreach (NameValue keyValue in keyValueList)
                        {
                            // Each Name is a complete XPath, and only the first matching node is
                            // changed. A path that matches nothing is skipped silently, and the
                            // file is still saved.
                            XmlNode node = doc.SelectSingleNode(keyValue.Name);
                            // InnerXml parses Value as markup, so text containing '<' or '&' must
                            // be well-formed XML. Otherwise the whole batch fails and nothing is
                            // saved.
                            if (node != null)
                                node.InnerXml = keyValue.Value;
                        }
                        // reurl.config has no in-memory cache to refresh in this class.
                        doc.Save(IConfig.ConfigPath + "reurl.config");
                        doc = null;
                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_ReurlConfig), ex);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Url伪静态的更新操作

        /// <summary>
        /// 添加Url伪静态
        /// </summary>
        /// <param name="urlList">Url伪静态实体List集合</param>
        /// <returns>保存成功返回True</returns>
        public static bool AppendUrls(List<Model_URLRewrite> urlList)
        {
            lock (lockHelper)
            {
                try
                {
                    if (urlList.Count > 0)
                    {
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "reurl.config");

                        // If the file has no /reurl/urls element, this is null and AppendChild
                        // below throws, so the call returns false.
                        XmlNode routrNode = doc.SelectSingleNode("/reurl/urls");

                        foreach (Model_URLRewrite url in urlList)
                        {
                            // Rules whose name is not yet present are created. AppendChild on an
                            // existing child moves it to the end of urls, which changes its match
                            // order.
                            XmlNode node = doc.SelectSingleNode("/reurl/urls/rewrite[@name='" + url.Name + "']");
                            // A new rewrite element gets all five attributes up front, so the
                            // assignments below can index them. It stays detached until
                            // AppendChild adds it to urls.
                            if (node == null)
                            {
                                node = doc.CreateElement("rewrite");
                                foreach (string attrName in new string[] { "name", "pattern", "page", "querystring", "requestargs" })
                                    node.Attributes.Append(doc.CreateAttribute(attrName));
                            }
                            if (node != null)
                            {
                                // Every attribute must already be present on the node, or the
                                // assignment throws and the whole batch is discarded.
                                node.Attributes["name"].Value = url.Name;
                                node.Attributes["pattern"].Value = url.Pattern;
                                node.Attributes["page"].Value = url.Page;
                                node.Attributes["querystring"].Value = url.QueryString;
                                // Stored as the lowercased text of RequestArgs, so for example
                                // True is written as true.
                                node.Attributes["requestargs"].Value = url.RequestArgs.ToString().ToLower();
                                routrNode.AppendChild(node);
                            }
                        }
                        doc.Save(IConfig.ConfigPath + "reurl.config");
                        doc = null;

                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_ReurlConfig), ex);                   
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 更新编辑Url伪静态
        /// </summary>
        /// <param name="urlList">Url伪静态实体List集合</param>
        /// <returns>保存成功返回True</returns>
        public static bool UpdateUrls(List<Model_URLRewrite> urlList)
        {
            lock (lockHelper)
            {
                try
                {
                    // Only rules whose name already exists are rewritten in place, keeping their
                    // position in urls. Unknown names are ignored and are never created, unlike in
                    // AppendUrls.
                    if (urlList.Count > 0)
                    {                       
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "reurl.config");
                        foreach (Model_URLRewrite url in urlList)
                        {
                            XmlNode node = doc.SelectSingleNode("/reurl/urls/rewrite[@name='" + url.Name + "']");
                            if (node != null)
                            {
                                node.Attributes["name"].Value = url.Name;
                                node.Attributes["pattern"].Value = url.Pattern;
                                node.Attributes["page"].Value = url.Page;
                                node.Attributes["querystring"].Value = url.QueryString;
                                node.Attributes["requestargs"].Value = url.RequestArgs.ToString().ToLower();
                            }
                        }
                        // Saved even when no name matched, which leaves the content unchanged.
                        doc.Save(IConfig.ConfigPath + "reurl.config");
                        doc = null;
                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_ReurlConfig), ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 删除Url伪静态
        /// </summary>
        /// <param name="urlList">Url伪静态名称List集合</param>
        /// <returns>成功返回True</returns>
        public static bool DeleteUrls(List<string> urlList)
        {
            lock (lockHelper)
            {
                try
                {
                    // Names that are not found are skipped. If a name is listed twice, each
                    // occurrence removes the next rule that still carries that name.
                    if (urlList.Count > 0)
                    {
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "reurl.config");
                        XmlNode routrNode = doc.SelectSingleNode("/reurl/urls");
                        foreach (string key in urlList)
                        {
                            // The rule name goes into the XPath as-is, so a quote in the name
                            // makes the query fail.
                            XmlNode node = doc.SelectSingleNode("/reurl/urls/rewrite[@name='" + key + "']");
                            if (node != null)
                            {
                                routrNode.RemoveChild(node);
                            }
                        }
                        doc.Save(IConfig.ConfigPath + "reurl.config");
                        doc = null;
                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_ReurlConfig), ex);
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
