/*
 * Rewrites each incoming request path to a physical page before ASP.NET handles it. When the
 * static baseRewriter is set, it handles every request and the built-in rules are skipped.
 * Otherwise, if the site URL settings are enabled, the lowercased path is tested against each rule
 * in list order, and the first match rewrites to that rule's page with a query string built from
 * the rule's replacement text. Rules flagged RequestArgs merge the incoming query string in
 * through GetUrlPath.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using Utils = QuareNor.Common.Utils;
using QuareNor.Safe;
namespace QuareNor.Cms.Custom.Http
{
    public class FileModule : IHttpModule
    {
        /// <summary>
        /// Shared by every module instance; when it is non-null it takes over all rewriting.
        /// </summary>
        public static IBaseRewriter baseRewriter;

        public void Init(HttpApplication application)
        {
            application.BeginRequest += new EventHandler(Application_BeginRequest);
            application.EndRequest += new EventHandler(Application_EndRequest);
        }

        private void Application_BeginRequest(Object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            if (baseRewriter != null)
            {
                baseRewriter.RewriterPath(context);
                return;
            }
            //开启了重写引擎
            SiteUrls siteUrls = SiteUrls.GetSiteUrls();
            if (siteUrls.Enable)
            {
                //只做一次匹配
                string path = context.Request.Path.ToLower();
                List<Model_URLRewrite> urls = siteUrls.Urls;
                foreach (Model_URLRewrite item in urls)
                {
                    // Rule order matters: the first matching pattern wins and later rules are not
                    // tried.
                    if (Regex.IsMatch(path, item.Pattern, RegexOptions.IgnoreCase))
                    {
                        string queryString = item.RequestArgs ? GetUrlPath(context.Request, item.QueryString) : item.QueryString;
                        // The query text is used as a Regex replacement, so group references such
                        // as $1 in it are filled from the captures in the path.
                        string url = Regex.Replace(path, item.Pattern, queryString, RegexOptions.IgnoreCase);                        
                        // The three-argument overload sets the file path, an empty path info and
                        // the new query string.
                        context.RewritePath("/" + item.Page, string.Empty, url);
                        return;
                    }
                }
                //非重写页面
                context.RewritePath("/" + path);                
            }
        }

        /// <summary>
        /// 构造QueryString
        /// </summary>
        /// <param name="request">HttpRequest实例</param>
        /// <param name="fiterQueryString">需要过滤的QueryString(key1,key2,+key3=参数值)</param>
        /// <returns>新的QueryString值</returns>
        /// <remarks>fiterQueryString里的key相当于主键，当key相同时保留</remarks>
        private string GetUrlPath(HttpRequest request, string fiterQueryString)
        {
            StringBuilder sb = new StringBuilder();
            // All spaces are removed, not just the outer ones.
            fiterQueryString = fiterQueryString.Replace(" ", "").Trim();
            //无过滤
            if (fiterQueryString == "")
            {
                foreach (string key in request.QueryString.AllKeys)
                    sb.Append("&" + key + "=" + request.QueryString[key]);
            }
            else
            {
                foreach (string key in request.QueryString.AllKeys)
                {
                    // A key is dropped when the filter already assigns it. With filter
                    // "id=7&type=2" and incoming "?type=9&p=3", "&type=" is found, so only "&p=3"
                    // is appended, giving "id=7&type=2&p=3".
                    if (!("&" + fiterQueryString).Contains("&" + key + "="))
                        sb.Append("&" + key + "=" + request.QueryString[key]);
                }
            }
            // With an empty filter the leading '&' is trimmed; otherwise the builder's leading '&'
            // joins the filter to the appended pairs.
            return fiterQueryString == "" ? sb.ToString().Trim('&') : fiterQueryString + sb.ToString();
        }
        
        private void Application_EndRequest(Object source, EventArgs e)
        {
        }

        public void Dispose() { }

    }
}
