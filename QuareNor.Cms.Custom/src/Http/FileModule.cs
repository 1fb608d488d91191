/*
 * Rewrites request paths by regex rules before a handler is chosen. If the static baseRewriter is
 * set, it handles every request alone. Otherwise, when SiteUrls is enabled, the lowercased path is
 * tested against its Urls in list order. The first match is rewritten to "/" + Page, with a query
 * built from the rule's QueryString template, optionally merged with the incoming query by
 * GetUrlPath. A path matching no rule is rewritten to "/" plus the lowercased path.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;

namespace QuareNor.Cms.Custom.Http
{
    /// <summary>
    /// URL模块
    /// </summary>
    public class FileModule : IHttpModule
    {
        /// <summary>
        /// 路径重写器
        /// </summary>
        public static IBaseRewriter baseRewriter = null;

        public void Init(HttpApplication application)
        {
            application.BeginRequest += new EventHandler(Application_BeginRequest);
            application.EndRequest += new EventHandler(Application_EndRequest);
        }

        private void Application_BeginRequest(Object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;

            // The field is static, so assigning it affects every module instance in the app domain
            // and bypasses the SiteUrls rules entirely.
            if (baseRewriter != null)
            {
                baseRewriter.RewriterPath(context);
                return;
            }

            SiteUrls siteurls = SiteUrls.GetSiteUrls();
            if (siteurls.Enable)
            {
                // Request.Path excludes the query string, so the patterns see only the path.
                string RawUrl = context.Request.Path.ToLower();

                List<Model_URLRewrite> urllist = siteurls.Urls;
                foreach (Model_URLRewrite entity in urllist)
                {
                    if (Regex.IsMatch(RawUrl, entity.Pattern, RegexOptions.IgnoreCase))
                    {
                        string Query = entity.RequestArgs ? GetUrlPath(context.Request, entity.QueryString) : entity.QueryString;
                        // The template may use regex substitutions such as $1. Path text outside
                        // the match stays in the result.
                        string endurl = Regex.Replace(RawUrl, entity.Pattern, Query, RegexOptions.IgnoreCase);
                        context.RewritePath("/" + entity.Page, string.Empty, endurl);
                        return;
                    }
                }

                context.RewritePath("/" + RawUrl);
            }
        }

        /// <summary>
        /// 获取URL参数列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private string GetUrlPath(HttpRequest request, string fiterQueryString)
        {
            StringBuilder QueryStr = new StringBuilder();
            // Spaces are stripped from the template, both for the key check below and for the
            // returned text.
            fiterQueryString = fiterQueryString.Replace(" ", "").Trim();

            if (fiterQueryString == "")
            {
                foreach (string item in request.QueryString.AllKeys)
                {
                    QueryStr.Append(@"&" + item + @"=" + request.QueryString[item]);
                }
            }
            else
            {
                foreach (string item in request.QueryString.AllKeys)
                {
                    // An incoming key is dropped when the template already sets it. For example,
                    // template "id=$1&page=1" with request "?page=3&sort=asc" yields
                    // "id=$1&page=1&sort=asc". Values are appended as read from QueryString,
                    // without re-encoding.
                    if (!("&" + fiterQueryString).Contains("&" + item + "="))
                    {
                        QueryStr.Append(@"&" + item + @"=" + request.QueryString[item]);
                    }

                }
            }
            return (fiterQueryString == "")
                            ? QueryStr.ToString().Trim('&')
                            : fiterQueryString + QueryStr.ToString();
        }

        private void Application_EndRequest(Object source, EventArgs e)
        {

        }

        public void Dispose() { }

    }
}
