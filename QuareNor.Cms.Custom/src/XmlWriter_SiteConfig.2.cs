/*
 * Applies XPath-addressed edits to site.config under a lock, saves the file, and refreshes
 * SiteConfig from the same document so settings match the file. Any exception is logged and
 * reported as false.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Common;
using QuareNor.Safe;
namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// site.config写入类
    /// </summary>
    public class XmlWriter_SiteConfig
    {
        #region 更新操作
        /// <summary>
        /// Serializes updates made through this class only.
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
                    // An empty list returns true without reading or saving the file.
                    if (keyValueList.Count > 0)
                    {
                        XmlDataDocument doc = new XmlDataDocument();
                        doc.Load(IConfig.ConfigPath + "site.config");
                        foreach (NameValue keyValue in keyValueList)
                        {
                            // Paths that match no node are skipped; values are set as InnerXml, so
                            // they are parsed as markup.
                            XmlNode node = doc.SelectSingleNode(keyValue.Name);
                            if (node != null)
                                node.InnerXml = keyValue.Value;
                        }
                        doc.Save(IConfig.ConfigPath + "site.config");
                        SiteConfig.InitConfig(doc);
                        doc = null;
                    }
                }
                catch (Exception ex)
                {
                    //写错日志信息
                    SysManager.LogErrorWriteln(typeof(XmlWriter_SiteConfig), ex);
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
