/*
 * Keeps plugin.config in a static dictionary keyed by each plugitem's name attribute and offers
 * lookup by that key. The static constructor loads the file once, on first use of the class.
 * InitPlugins rebuilds the dictionary from a given document, or rereads the file when passed null.
 * The plugin-config writer calls it after saving, so later lookups see the new contents.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// Plug配置(plugin.config) 操作类
    /// </summary>
    public class PluginConfig
    {

        //Plug配置文件名称
        public const string configfilename = "plugin.config";

        //Plug配置的缓存字典key:assemblyName
        private static Dictionary<string, Model_AppPlugin> _appDictionary;

        /// <summary>
        /// Plug集合
        /// </summary>
        public static Dictionary<string, Model_AppPlugin> appList
        {
            // Returns the current dictionary object; after InitPlugins runs, a reference taken
            // earlier still points to the old one.
            get { return PluginConfig._appDictionary; }
        }

        /// <summary>
        /// 加载Plug配置信息到Dictionary集合中，作静态加载。为提高运行效率
        /// </summary>
        /// <remarks>此方法在编辑Plug配置文件后，也会重新加载进Dictionary</remarks>
        static PluginConfig() { 
            _appDictionary = null;
            XmlDocument xml_content = new XmlDocument();
            // A missing or malformed file here surfaces as a type initialization error on first
            // use of the class.
            xml_content.Load(IConfig.ConfigPath + configfilename);
            InitPlugins(xml_content);
            xml_content = null;
        }

        /// <summary>
        /// 根据dll组件名称得Plug配置的实体类
        /// </summary>
        /// <param name="key">dll组件名称</param>
        /// <returns>返回Plug配置的实体类</returns>
        public static Model_AppPlugin GetModel_AppPlugin(string key)
        {
            Model_AppPlugin model = null;
            // An unknown key yields null rather than throwing.
            if (_appDictionary.TryGetValue(key, out model)) return model;
            return null;
        }

        #region 用于配置文件的 加载和缓存

        /// <summary>
        /// 初始化网站配置的字典集合(二级缓存)
        /// </summary>
        internal static void InitPlugins(XmlDocument xml)
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(IConfig.ConfigPath + configfilename);
            }
            // A fresh dictionary replaces the old one, so entries removed from the file disappear
            // on reload.
            _appDictionary = new Dictionary<string, Model_AppPlugin>();
            XmlNodeList xmlNodeList = xml.SelectNodes("/configs/plugitem");
            foreach (XmlNode item in xmlNodeList)
            {
                XmlNode assemblyNode = item.SelectSingleNode("assembly");
                XmlNode plugNode = item.SelectSingleNode("plug");
                XmlNode indexNode = item.SelectSingleNode("indexpath");
                Model_AppPlugin appEntity = new Model_AppPlugin();
                if (plugNode != null)
                {
                    appEntity.name = plugNode.InnerText;
                    // A plug element must carry both setuped and configfile attributes; a missing
                    // one makes the indexer return null and .Value throws.
                    appEntity.setuped = plugNode.Attributes["setuped"].Value.ToLower() == "true";
                    appEntity.configFile = plugNode.Attributes["configfile"].Value.Trim();
                }
                // Every plugitem needs a name attribute, which becomes the dictionary key.
                appEntity.assemblyName = item.Attributes["name"].Value;
                if (assemblyNode != null)
                {
                    XmlNode ucleftNode = assemblyNode.SelectSingleNode("ucenter/leftmenu");
                    if (ucleftNode != null)
                        appEntity.ucLeftmenu = ucleftNode.InnerText;
                }
                if (indexNode != null)  appEntity.indexPath = indexNode.InnerText; 
                // Add throws on a duplicate name, which stops the rebuild partway.
                _appDictionary.Add(appEntity.assemblyName, appEntity);
            }
        }

        #endregion

    }

}
