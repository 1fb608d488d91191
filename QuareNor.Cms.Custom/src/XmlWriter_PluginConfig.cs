/*
 * Writes edits into plugin.config under a static lock: each call loads the file, replaces the
 * content of nodes picked by XPath, saves, then passes the same document to
 * PluginConfig.InitPlugins. Any exception is logged and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 插件系统配置文件Xml写入类
    /// </summary>
    public class XmlWriter_PluginConfig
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
                    if (keyValueList.Count <= 0) return true;
                    XmlDataDocument myDoc = new XmlDataDocument();
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched while loading.
                    myDoc.XmlResolver = null;
                    myDoc.Load(IConfig.ConfigPath + "plugin.config");
                    foreach (NameValue nameValue in keyValueList)
                    {
                        // Name is an XPath expression; only the first matching node changes, and a
                        // path matching nothing is skipped without error.
                        XmlNode rootNode = myDoc.SelectSingleNode(nameValue.Name);
                        if (rootNode != null)
                        {
                            rootNode.InnerXml = nameValue.Value;
                        }
                    }
                    myDoc.Save(IConfig.ConfigPath + "plugin.config");
                    // Runs only after Save succeeds; if saving throws, the catch returns false and
                    // this call is skipped.
                    PluginConfig.InitPlugins(myDoc);
                    myDoc = null;
                }
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(XmlWriter_PluginConfig), ex);
                return false;
            }
            return true;
        }
    }
}
