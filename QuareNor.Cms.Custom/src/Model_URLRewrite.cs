/*
 * Serializable rewrite rule read by FileModule. Pattern is a regex tested against the lowercased
 * path, Page is the target page, QueryString is the replacement template, and RequestArgs merges
 * incoming parameters.
 */
using System;

namespace QuareNor.Cms.Custom
{
    [Serializable]
    public class Model_URLRewrite
    {
        public string Name;
        public string Pattern;
        public string Page;
        public string QueryString;
        public bool RequestArgs;

        public Model_URLRewrite(string name,string pattern, string page, string querystring, bool requestargs)
        {
            Name = name;
            Pattern = pattern;
            Page = page;
            QueryString = querystring;
            RequestArgs = requestargs;
        }
    }
}
