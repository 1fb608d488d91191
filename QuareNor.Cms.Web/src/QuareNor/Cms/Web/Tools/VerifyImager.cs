/*
 * HTTP handler that has a new VerifyCoder write its output for each request through that request's
 * HttpContext, with session state available to it.
 */
using System.Web;
using System.Web.SessionState;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Tools
{
    public class VerifyImager : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Runs once before the handler is first used, so every request shares the QuareNor_Code
        /// session key.
        /// </summary>
        static VerifyImager()
        {
            QuareNor.Pack.Imager.VerifyCoder.SessionName = "QuareNor_Code";
        }
        public void ProcessRequest(HttpContext context)
        {
            QuareNor.Pack.Imager.VerifyCoder coder = new QuareNor.Pack.Imager.VerifyCoder();
            coder.context = context;
            coder.Write(4, 18, 20, 25);
        }
        public bool IsReusable
        {
            get
            {
                // False, so ASP.NET creates a new handler for each request.
                return false;
            }
        }
    }
}
