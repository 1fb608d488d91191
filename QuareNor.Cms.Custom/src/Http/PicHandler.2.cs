/*
 * Serves image files only to requests whose referer host matches the requested host, unless the
 * static picRewriter hook is set; in that case the hook handles every request instead. A matching
 * request gets the mapped file, or /images/none.gif when that file is missing. Every other request
 * gets /images/logo.gif.
 */
using System;
using System.Web;
using QuareNor.Common;
using System.IO;

namespace QuareNor.Cms.Custom.Http
{
    /// <summary>
    /// 这个是二级域名，让某些文件夹从主站取图片显示
    /// </summary>
    public class PicHandler : IHttpHandler
    {
        /// <summary>
        /// 文件转向处理，如果不想改处理程序就指定
        /// </summary>
        public static IPicRewriter picRewriter = null;

        /// <summary>
        /// 处理请求
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            if (picRewriter != null)
            {
                // The hook's bool result is not checked, and setting the hook bypasses the referer
                // check and the content type below.
                picRewriter.RewriterFile(context);
            }
            else
            {
                bool validReferer = true;
                context.Response.ContentType = "image/JPEG";
                // Hosts are compared case-insensitively, without scheme or port, and a request
                // with no referer is treated as a mismatch.
                if (context.Request.UrlReferrer != null)
                {
                    // 不是从主域名非法访问
                    if (context.Request.UrlReferrer.Host.ToLower() != context.Request.Url.Host.ToLower())
                    {
                        validReferer = false;
                    }
                }
                else
                {
                    // 飞落地直接访问
                    validReferer = false;
                }

                if (validReferer)
                {
                    string filepath = context.Server.MapPath(context.Request.FilePath);
                    if (System.IO.File.Exists(filepath))
                    {
                        context.Response.WriteFile(filepath);
                    }
                    else
                    {
                        context.Response.WriteFile("/images/none.gif");
                    }
                }
                else
                {
                    context.Response.WriteFile("/images/logo.gif");
                }
            }
        }

        public bool IsReusable
        {
            get { return true; }
        }
    }
}
