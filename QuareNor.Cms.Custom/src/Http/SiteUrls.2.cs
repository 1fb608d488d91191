/*
 * Loads URL rewrite rules from reurl.config in the configured directory into a lazily created
 * singleton. GetSiteUrls builds the instance on first use under a lock with a second null check.
 * RemoveInstance drops it, so the next GetSiteUrls call reads the file again. The constructor
 * reads an enable flag and the attributes of each rewrite element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom.Http
{
    public class SiteUrls
    {
        internal const string configfilename = "reurl.config";

        private bool _Enable;
        private List<Model_URLRewrite> _Urls;

        public bool Enable
        {
            get
            {
                return _Enable;
            }
        }

        public List<Model_URLRewrite> Urls
        {
            get
            {
                return _Urls;
            }
        }

        private SiteUrls()
        {
            _Urls = new List<Model_URLRewrite>();
            XmlDocument xml = new XmlDocument();
            xml.Load(IConfig.ConfigPath + configfilename);
            XmlNode nodeEnable = xml.SelectSingleNode("reurl/enable");
            if (nodeEnable != null)
            {
                // Enable stays false when the enable node is absent; only the text 'true', in any
                // letter case, turns it on.
                _Enable = nodeEnable.InnerXml.ToLower().Equals("true");
            }
            XmlNode nodeUrls = xml.SelectSingleNode("reurl/urls");
            // The urls node is required; without it nodeUrls is null and the loop throws, so
            // construction fails.
            foreach (XmlNode item in nodeUrls.ChildNodes)
            {
                if (item.NodeType == XmlNodeType.Comment) continue;
                if (item.Name.ToLower().Equals("rewrite"))
                {
                    XmlAttribute name = item.Attributes["name"];
                    XmlAttribute page = item.Attributes["page"];
                    XmlAttribute querystring = item.Attributes["querystring"];
                    XmlAttribute pattern = item.Attributes["pattern"];
                    XmlAttribute requestargs = item.Attributes["requestargs"];
                    // A rewrite element that lacks any of its five attributes is left out without
                    // an error.
                    if (name != null && page != null && querystring != null && pattern != null && requestargs != null)
                    {
                        // In page and querystring, '^' becomes '&', so 'a=1^b=2' is stored as
                        // 'a=1&b=2'. RequestArgs is true only for the text 'true' in any case.
                        _Urls.Add(new Model_URLRewrite(name.Value, pattern.Value, page.Value.Replace("^", "&"), querystring.Value.Replace("^", "&"), requestargs.Value.ToLower().Equals("true")));
                    }
                }
            }
        }

        private static object lockHelper = new object();

        /// <summary>
        /// Marked volatile so that a thread reading a non-null instance outside the lock sees a
        /// fully constructed object.
        /// </summary>
        private static volatile SiteUrls instance = null;

        public static void RemoveInstance()
        {
            if (instance != null)
            {
                instance = null;
            }
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        public static SiteUrls GetSiteUrls()
        {
            if (instance == null)
            {
                lock (lockHelper)
                {
                    if (instance == null)
                    {
                        instance = new SiteUrls();
                    }
                }
            }
            return instance;
        }

    }
}
