/*
 * HTTP handler that returns JavaScript for the ads of one ad category, given by class_id. The
 * script is a variable holding the server's current time followed by whatever CreateAdLinks builds
 * for that category.
 */
using System;
using System.Web;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Tools
{
    public class Pre_Adbanner : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            string jsContent = "";
            int class_id = 0;
            int.TryParse(context.Request.QueryString["class_id"], out class_id);
            // A missing, non-numeric, zero or negative class_id writes nothing, so the response is
            // empty.
            if (class_id > 0)
            {
                // The time is written as comma-separated year, month, day, hour, minute and second
                // arguments to the JavaScript Date constructor.
                string date_js = "var plugad_gtime=new Date(" + System.DateTime.Now.ToString("yyyy,MM,dd,HH,mm,ss") + ");\n";
                jsContent += date_js;


                Ad bll = new Ad();
                jsContent += bll.CreateAdLinks(class_id);
                context.Response.Write(jsContent);
            }
        }

        public bool IsReusable
        {
            get
            {
                // Returns false, so ASP.NET doesn't reuse this handler instance for later
                // requests.
                return false;
            }
        }

    }
}
