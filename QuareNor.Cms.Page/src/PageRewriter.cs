/*
 * Rewrites incoming request paths. A closed site answers every non-admin, non-tools request with a
 * fixed notice and ends the response. When rewriting is enabled and the host is one of a fixed
 * set, the first rule whose pattern matches the lowercased path rewrites the request to the rule's
 * page, and GetUrlPath optionally carries the original query string across. Every other host, or a
 * disabled rule set, gets a redirect to a fixed site address. RewriterPath returns true on every
 * path that reaches a return statement.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using QuareNor.Cms.Custom.Http;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 页面地址重写
    /// </summary>
    public class PageRewriter : IBaseRewriter
    {
        public bool RewriterPath(HttpContext context)
        {
            // Lowercased once, so the admin-path test, the /tools/ test and the rule patterns all
            // see lowercase text.
            string url = context.Request.Path.ToLower();        //取得页面中所有文字与标识做比较
            if (SiteConfig.State == "SiteClose")
            {
                // Admin pages and /tools/ still work while the site is closed. Response.End stops
                // the request, so nothing below runs for other paths.
                if (!url.StartsWith(SiteConfig.AdminPath.ToLower()) && !url.StartsWith("/tools/")) //如果不是管理页面或其工具(验证码、编辑器)则跳转
                {
                    context.Response.Write("<div style='width:100%; height:300px; line-height:60px; padding-top:200px; text-align:center;'><label style=' font-size:50px; font-weight:bold;'>网站已关闭:)</label><br /><span style=' font-size:30px;'>" + SiteConfig.SiteCloseCause + "</span></div>");                  
                    context.Response.End();
                }
            }

            SiteUrls urls = SiteUrls.GetSiteUrls();
            if (urls.Enable)
            {
                // http_host can include a port, for example localhost:8080. The StartsWith tests
                // below still match it.
                string _siteHost = context.Request.ServerVariables["http_host"].ToLower();
                // Only requests arriving under these host prefixes are rewritten. Any other host
                // is redirected in the else branch.
                if (_siteHost.StartsWith("localhost") || _siteHost.StartsWith("www.storefront.example") || _siteHost.StartsWith("storefront.example"))
                {
                    List<Model_URLRewrite> myUrls = urls.Urls;
                    foreach (Model_URLRewrite tUrl in myUrls)
                    {
                        // Rules are tried in list order and the first match wins, so a broad
                        // pattern placed early hides later rules.
                        if (Regex.IsMatch(url, tUrl.Pattern, RegexOptions.IgnoreCase))
                        {
                            string querystring;
                            if (tUrl.RequestArgs)           //如果要保留修改之前的参数
                            {
                                querystring = GetUrlPath(context.Request, tUrl.QueryString);     //取出原地址中的参数
                            }
                            else
                            {
                                querystring = tUrl.QueryString;
                            }

                            // The rule's query string may use group references. For example,
                            // pattern ^/news/(\d+)\.html$ with id=$1 turns /news/12.html into
                            // id=12.
                            string newUrl = Regex.Replace(url, tUrl.Pattern, querystring, RegexOptions.IgnoreCase);

                            // The request runs the rule's page with an empty path info and the
                            // built query string, while the browser keeps seeing the original
                            // address.
                            context.RewritePath("/" + tUrl.Page, string.Empty, newUrl);    //重写路径

                            return true;
                        }
                    }
                    // When no rule matches, the request is still rewritten, here to its own
                    // lowercased path.
                    context.RewritePath("/" + url);//重写路径
                    return true;
                }
                else
                {
                    // Response.Redirect ends the response by default, so the return only satisfies
                    // the signature.
                    context.Response.Redirect("http://www.storefront.example");
                    return true;
                }
            }
            else
            {
                context.Response.Redirect("http://www.storefront.example");
                return true;
            }
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="request"></param>
        /// <param name="fiterQueryString"></param>
        /// <returns></returns>
        private string GetUrlPath(HttpRequest request,string fiterQueryString)
        {
            StringBuilder sb=new StringBuilder();
            // Spaces are removed anywhere in the fixed part, not just at its ends.
            fiterQueryString = fiterQueryString.Replace(" ", "").Trim();
            // With no fixed part, every original parameter is copied, URL-encoded.
            if(fiterQueryString=="")      //如果为空则取原地址中的所有参数
            {
                foreach (string item in request.QueryString.AllKeys)
                {
                    sb.Append("&" + HttpUtility.UrlEncode(item) + "=" + HttpUtility.UrlEncode(request.QueryString[item]));
                }
            }
            else
            {
                foreach (string item in request.QueryString.AllKeys)
                {
                    // Both sides get a leading & so a key only matches a whole name. With fixed
                    // part id=$1 and original ?cid=3&id=5, cid is kept and id is dropped.
                    if(!("&"+fiterQueryString).Contains("&"+item+"="))
                    {
                        sb.Append("&" + HttpUtility.UrlEncode(item) + "=" + HttpUtility.UrlEncode(request.QueryString[item]));
                    }
                } 
            }
            string querystring;
            // With a fixed part, the result is the fixed part followed by &-prefixed extras, for
            // example id=$1&cid=3. Without one, the leading & is trimmed.
            if(fiterQueryString!="")
                querystring = fiterQueryString + sb.ToString();
            else
                querystring = sb.ToString().Trim('&');
           
            return querystring;
        }
    }
}
