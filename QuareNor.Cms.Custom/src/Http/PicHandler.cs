/*
 * Serves image requests. If the static picRewriter hook is set, the whole request goes to it.
 * Otherwise the request's file is streamed only when the referrer's host matches the request's
 * host; a missing file gets /images/none.gif, and a missing or foreign referrer gets
 * /images/logo.gif.
 */
using System;
using System.IO;
using System.Web;


namespace QuareNor.Cms.Custom.Http
{
    /// <summary>
    /// Pic缩放请求处理程序
    /// </summary>
    public class PicHandler : IHttpHandler
    {
        /// <summary>
        /// 请求处理程序
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            #region 如果有自定义执行方法
            // When the hook is assigned it owns the response entirely: the content type, the
            // referrer check and the file lookup below are all skipped.
            if (PicHandler.picRewriter != null)
            {
                picRewriter.RewriterFile(context);
                return;
            }
            #endregion

            #region 如果没有自定义执行方法
            // The check starts as passed and fails in two cases: there is no referrer, or the
            // hosts differ after lowercasing. For example, "Site.com" against "site.com" passes.
            bool urlCheck = true;
            // The JPEG content type is sent for every branch, including the two .gif fallbacks.
            context.Response.ContentType = "image/JPEG";     //图

            if (context.Request.UrlReferrer != null)
            {
                if (context.Request.UrlReferrer.Host.ToLower() != context.Request.Url.Host.ToLower())
                {
                    urlCheck = false;
                }
            }
            else
            {
                urlCheck = false;
            }


            if (urlCheck)
            {
                // Maps the request's virtual file path to a physical path, so only files that
                // exist under the application are streamed.
                string s = context.Server.MapPath(context.Request.FilePath);

                if (System.IO.File.Exists(s))
                {
                    context.Response.WriteFile(s);
                }
                else
                {
                    context.Response.WriteFile(context.Server.MapPath("/images/none.gif"));
                }
            }
            else
            {
                context.Response.WriteFile(context.Server.MapPath("/images/logo.gif"));
            }
            #endregion
        }


        /// <summary>
        /// This static field is shared by all requests and all handler instances. While it is null,
        /// the built-in referrer logic runs.
        /// </summary>
        public static IPicRewriter picRewriter;



        /// <summary>
        /// IsReusable
        /// </summary>
        public bool IsReusable
        {
            // The handler keeps no per-request fields, so one instance can serve many requests.
            get { return true; }
        }


    }


}
