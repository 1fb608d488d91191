/*
 * Serializable rewrite rule with a name, pattern, target page, query string and request-args flag,
 * filled by SiteUrls from reurl.config attributes.
 */
using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// Model URL重写
    /// </summary>
    [Serializable]
    public class Model_URLRewrite
    {
        public string Name;
        public string Pattern;
        public string Page;
        public string QueryString;
        public bool RequestArgs;

        public Model_URLRewrite(string name, string pattern, string page, string querystring, bool requestargs)
        {
            Name = name;
            Pattern = pattern;
            Page = page;
            QueryString = querystring;
            RequestArgs = requestargs;
        }
    }
}
