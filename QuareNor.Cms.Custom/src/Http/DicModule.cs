/*
 * Rewrites friendly request URLs without an extension into a query-string call to /Default.aspx.
 * On each BeginRequest the raw URL is lowercased and split into path and query. Each path segment
 * of the form key-value becomes a key=value parameter, and the original query is appended after
 * them. A URL whose path has a '.' before any '?' is left alone. So is a URL with no key-value
 * segment.
 */
using System;
using System.Web;
using System.Text;

namespace QuareNor.Cms.Custom.Http
{
    /// <summary>
    /// URL模块
    /// </summary>
    public class DicModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.BeginRequest += new EventHandler(Application_BeginRequest);
            application.EndRequest += new EventHandler(Application_EndRequest);
        }

        private  void Application_BeginRequest(Object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;

            string RawUrl = context.Request.RawUrl.ToLower();
            int indexh = RawUrl.IndexOf("?");
            int indexp = RawUrl.IndexOf(".");

            // Only two kinds of URL are converted: one with no '.', and one whose first '?' comes
            // before its first '.'. For example, "/list-5/page-2?x=a.b" converts, but
            // "/a.aspx?k=v" does not.
            bool isConvert = false;
            if (indexp > 0)
            {
                if (indexh > 0)
                {
                    if (indexh < indexp)
                    {
                        isConvert = true;
                    }
                }
            }
            else
            {
                isConvert = true;
            }

            if (isConvert)
            {
                string endstr = "";
                if (indexh > 0)
                {
                    // The original query is kept with a leading "&" so it can follow the generated
                    // parameters.
                    endstr = "&" + RawUrl.Substring(indexh + 1);
                    RawUrl = RawUrl.Substring(0, indexh);
                }

                RawUrl = RawUrl.Trim('/');
                string[] nodestr = RawUrl.Split('/');
                bool isFisrt = true;
                StringBuilder dicstr = new StringBuilder("/Default.aspx");

                foreach (string node in nodestr)
                {
                    // Only segments that split into exactly two parts count. "type-news" gives
                    // type=news, while "news" or "a-b-c" are skipped.
                    string[] kv = node.Split('-');
                    if (kv.Length == 2)
                    {
                        if (isFisrt)
                        {
                            dicstr.Append(@"?" + kv[0] + @"=" + kv[1]);
                            isFisrt = false;
                        }
                        else
                        {
                            dicstr.Append(@"&" + kv[0] + @"=" + kv[1]);
                        }
                    }
                }

                // Trace: "/type-news/id-5?page=2" becomes "/Default.aspx?type=news&id=5&page=2".
                // When no segment is a key-value pair, the request keeps its URL.
                if (!isFisrt)
                {
                    context.RewritePath(dicstr.ToString() + endstr);
                }
            }
        }

        private void Application_EndRequest(Object source, EventArgs e)
        {

        }

        public void Dispose() { }
	}
}
