/*
 * Reads plugin.config once, at type initialization, into a static dictionary of Model_AppPlugin.
 * Each entry is keyed by a plugitem element's name attribute. GetModel_AppPlugin looks entries up
 * by that key. InitPlugins can be called again to rebuild the dictionary; given null, it loads the
 * file itself.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 插件统一管理
    /// </summary>
    public class PluginConfig
    {
        public const string configfilename = "plugin.config";

        private static Dictionary<string, Model_AppPlugin> _appDictionary = null;

        public static Dictionary<string, Model_AppPlugin> appList
        {
            get { return _appDictionary; } 
        }




        /// <summary>
        /// A static constructor runs once, before the first member access. If loading or parsing
        /// throws, every later use of the class fails with a TypeInitializationException.
        /// </summary>
        static PluginConfig()
        {
            _appDictionary = null;
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            xml.Load(IConfig.ConfigPath + configfilename);
            InitPlugins(xml);
            xml = null;
        }

        public static Model_AppPlugin GetModel_AppPlugin(string key)
        {
            Model_AppPlugin _model = null;
            // An unknown key returns null. A null key makes TryGetValue throw
            // ArgumentNullException.
            if (_appDictionary.TryGetValue(key, out _model))
            {
                return _model;
            }
            else
            {
                return null;
            }
        }

        internal static void InitPlugins(XmlDocument xml)
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(IConfig.ConfigPath + configfilename);
            }
            
            // A fresh dictionary replaces the old one before it is filled, so entries from an
            // earlier call do not carry over.
            _appDictionary = new Dictionary<string, Model_AppPlugin>();

            XmlNodeList xnlist = xml.SelectNodes("/configs/plugitem");
            foreach (XmlNode n in xnlist)
            {
                XmlNode xnassembly = n.SelectSingleNode("assembly");
                XmlNode xnplug = n.SelectSingleNode("plug");
                XmlNode xnindexpath = n.SelectSingleNode("indexpath");

                Model_AppPlugin model = new Model_AppPlugin();
                // The plug element is optional. When it is present, its setuped and configfile
                // attributes must exist, or reading Value throws NullReferenceException.
                if (xnplug != null)
                {
                    model.name = xnplug.InnerText;
                    // setuped is true only for "true" in any case.
                    model.setuped = xnplug.Attributes["setuped"].Value.ToLower() == "true"; ;
                    model.configFile = xnplug.Attributes["configfile"].Value.Trim();
                }
                // Every plugitem needs a name attribute. A duplicate name makes Add throw
                // ArgumentException, which stops the loop partway.
                model.assemblyName = n.Attributes["name"].Value; ;
                if (xnassembly != null )
                {
                    // The left-menu value comes only from assembly/ucenter/leftmenu. Without it,
                    // ucLeftmenu keeps its default.
                    XmlNode xn1 = xnassembly.SelectSingleNode("ucenter/leftmenu");
                    if (xn1 != null)
                    {
                        model.ucLeftmenu = xn1.InnerText;
                    }
                }
                if (xnindexpath != null)
                {
                    model.indexPath = xnindexpath.InnerText;
                }
                _appDictionary.Add(model.assemblyName, model);
            }
        }

    }



}
