/*
 * HTTP handler that writes the cached category JSON for the channel given by the id query value.
 * It writes the text null instead when id is missing, non-numeric or not positive. IsReusable
 * returns false, so instances are not shared between requests.
 */
using System.Web;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Tools
{
    public class Pre_Category : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            int channel_id = 0;
            int.TryParse(context.Request.QueryString["id"], out channel_id);
            if (channel_id > 0)
            {
                context.Response.Write(new Category().GetCacheJson(channel_id));
            }
            else
            {
                context.Response.Write("null");
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
