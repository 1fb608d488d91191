/*
 * Applies edits to site.config under a static lock: it loads the file, replaces the content of
 * XPath-addressed nodes, saves, then hands the document to WebConfig.InitConfig and after that to
 * SiteConfig.InitConfig. Failures are logged and return false.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 前台系统配置文件Xml写入类
    /// </summary>
    public class XmlWriter_SiteConfig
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
                    // An empty list returns true without touching the file or calling either
                    // InitConfig.
                    if (keyValueList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "site.config");
                    foreach (NameValue nameValue in keyValueList)
                    {
                        XmlNode rootNode = myDoc.SelectSingleNode(nameValue.Name);
                        if (rootNode != null)
                        {
                            // InnerXml parses Value as markup, e.g. Value "<a>1</a>" replaces the
                            // node's children with one element a; malformed markup throws before
                            // Save, so the file keeps its old content.
                            rootNode.InnerXml = nameValue.Value;
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "site.config");
                    WebConfig.InitConfig(myDoc);
                    SiteConfig.InitConfig(myDoc);
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_SiteConfig), ex);
                return false;
            }
            return true;
        }
    }
}
