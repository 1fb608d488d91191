/*
 * Serves a requested image file only when the referring page's host matches the request's host;
 * other requests get a logo, and missing files get a placeholder.
 */
using System;
using System.Web;
using System.IO;

namespace Pelnolia.Common.Imager
{
    public class PicHandler : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            bool valid = true;
            context.Response.ContentType = "image/JPEG";
            // A request with no Referer header is also rejected, so direct visits receive the
            // logo.
            if (context.Request.UrlReferrer != null)
            {
                // Lowercasing both hosts makes the comparison case-insensitive.
                if (context.Request.UrlReferrer.Host.ToLower() != context.Request.Url.Host.ToLower())
                {
                    valid = false;
                }
            }
            else
            {
                 valid = false;
            }


            if (valid)
            {


                string path = context.Server.MapPath(context.Request.FilePath);
                if (File.Exists(path))
                {
                    context.Response.WriteFile(path);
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

        public bool IsReusable
        {
            // Keeps no per-request state, so one instance can serve many requests.
            get { return true; }
        }

    }
}
