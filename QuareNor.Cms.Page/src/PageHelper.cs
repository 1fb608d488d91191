/*
 * Sends the browser to the configured error page, with title and content escaped into the page
 * address.
 */
using System;
using System.Web;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 页面辅助类
    /// </summary>
    public class PageHelper
    {
        /// <summary>
        /// 跳转到错误页(SiteConfig.ErrorFilePath: {0}标题 {1}内容 {2}跳转地址)
        /// </summary>
        public static void ShowError(HttpContext context, string title, string content = null, string gotourl = null)
        {
            // An empty or null content becomes an empty string and is not passed to Escape.
            string errContent = string.IsNullOrEmpty(content) ? string.Empty : Utils.Escape(content);
            HandleHelper.Redirect(context, string.Format(SiteConfig.ErrorFilePath, Utils.Escape(title), errContent, gotourl));
        }
    }
}
