/*
 * An HTTP module that, at the start of each request, rewrites extensionless paths made of
 * key-value segments into a query string on /Default.aspx. For example, /cid-5/page-2?x=1 becomes
 * /Default.aspx?cid=5&page=2&x=1. The EndRequest handler and Dispose do nothing.
 */
using System;
using System.Text;
using System.Web;

namespace QuareNor.Cms.Custom.Http
{
    public class DicModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.BeginRequest += new EventHandler(Application_BeginRequest);
            application.EndRequest += new EventHandler(Application_EndRequest);
        }

        void Application_BeginRequest(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            // Lowercasing here means every rewritten key and value, including the kept query
            // string, reaches Default.aspx in lower case.
            string s_url = context.Request.RawUrl.ToLower();
            int find_args = s_url.IndexOf("?");
            int find_exname = s_url.IndexOf(".");

            bool b_deal_able = false;
            // A dot before any '?' marks a file request, which is left alone. A dot that appears
            // only after the '?' still allows rewriting, and so does a path with no dot at all.
            if (find_exname > 0)
            {
                if (find_args > 0 && find_args < find_exname)
                {
                    b_deal_able = true;
                }
            }
            else
            {
                b_deal_able = true;
            }

            if (b_deal_able)
            {
                string s_args = "";
                if (find_args > 0)
                {
                    // 保留查询参数
                    s_args = "&" + s_url.Substring(find_args + 1);
                    s_url = s_url.Substring(0, find_args);
                }

                s_url = s_url.Trim('/');
                string[] url_single = s_url.Split('/');
                bool b_first_args = true;
                StringBuilder s_newurl = new StringBuilder("/Default.aspx");
                // 根据需要重写
                foreach (string single in url_single)
                {
                    string[] ss = single.Split('-');
                    // Only segments with exactly one '-' are used. Segments such as 'news' or
                    // 'a-b-c' are dropped from the rewritten URL.
                    if (ss.Length == 2)
                    {
                        if (b_first_args)
                        {
                            s_newurl.Append("?" + ss[0] + "=" + ss[1]);
                            b_first_args = false;
                        }
                        else
                        {
                            s_newurl.Append("&" + ss[0] + "=" + ss[1]);
                        }
                    }
                }

                // The path is rewritten only when at least one key-value segment was found, so a
                // plain path like /about passes through unchanged.
                if (!b_first_args)
                {
                    context.RewritePath(s_newurl.ToString() + s_args);
                }
            }
        }

        void Application_EndRequest(object source, EventArgs e)
        {
        }

        public void Dispose()
        {
        }
    }
}
