/*
 * Loads URL rewrite rules from reurl.config in the config directory into one shared, lazily built
 * instance. The constructor reads the reurl/enable flag, then turns each complete rewrite element
 * under reurl/urls into a Model_URLRewrite. GetSiteUrls builds the instance under a lock on first
 * use. RemoveInstance drops it, so the next GetSiteUrls call reads the file again.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace QuareNor.Cms.Custom.Http
{
    /// <summary>
    /// URL重接
    /// </summary>
    public class SiteUrls
    {
        /// <summary>
        /// Appended directly to IConfig.ConfigPath, so that path must end with a separator.
        /// </summary>
        internal const string configfilename = "reurl.config";

        private bool _Enable;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enable
        {
            get { return _Enable; }
        }

        private List<Model_URLRewrite> _Urls;
        /// <summary>
        /// rewrite地址
        /// </summary>
        public List<Model_URLRewrite> Urls
        {
            get { return _Urls; }
        }

        /// <summary>
        /// Load errors are not caught here. They propagate out of GetSiteUrls, and instance stays
        /// null, so the next call retries.
        /// </summary>
        private SiteUrls()
        {
            _Urls = new List<Model_URLRewrite>();
            System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
            xd.Load(QuareNor.Safe.IConfig.ConfigPath + configfilename);

            XmlNode xnenable = xd.SelectSingleNode("reurl/enable");
            // If the enable node is missing, _Enable stays false. Only the text "true" in any case
            // enables rewriting.
            if (xnenable != null)
            {
                _Enable = xnenable.InnerXml.ToLower().Equals("true");
            }

            // The file must contain reurl/urls, because the loop reads that node's children
            // directly.
            XmlNode xns = xd.SelectSingleNode("reurl/urls");
            foreach (XmlNode xn in xns.ChildNodes)
            {
                // Comments are skipped and element names are compared case-insensitively, so
                // "Rewrite" and "REWRITE" both count.
                if (xn.NodeType != XmlNodeType.Comment && xn.Name.ToLower().Equals("rewrite"))
                {
                    XmlAttribute name = xn.Attributes["name"];
                    XmlAttribute page = xn.Attributes["page"];
                    XmlAttribute querystring = xn.Attributes["querystring"];
                    XmlAttribute pattern = xn.Attributes["pattern"];
                    XmlAttribute requestargs = xn.Attributes["requestargs"];

                    // An element missing any of the five attributes is dropped without error.
                    if (name != null && page != null && querystring != null && pattern != null && requestargs != null)
                    {
                        // '^' is turned into '&' in page and querystring, so "a=1^b=2" becomes
                        // "a=1&b=2". requestargs is true only for "true" in any case.
                        _Urls.Add(new Model_URLRewrite(
                                    name.Value, pattern.Value, page.Value.Replace("^", "&"),
                                    querystring.Value.Replace("^", "&"), requestargs.Value.ToLower().Equals("true")));
                    }
                }
            }
        }

        private static object lockHelper = new object();
        /// <summary>
        /// Marked volatile so that an assignment or reset made by one thread is seen by threads
        /// that read it outside the lock.
        /// </summary>
        private static volatile SiteUrls instance = null;

        /// <summary>
        /// 单件模式，移除实体后，再次调用重建实体
        /// </summary>
        public static void RemoveInstance()
        {
            // Runs without the lock, and callers that already hold the old instance keep using it.
            if (instance != null)
            {
                instance = null;
            }
        }

        public static SiteUrls GetSiteUrls()
        {
            // This is double-checked: the second test inside the lock stops two threads that both
            // passed the first test from each building an instance.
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
