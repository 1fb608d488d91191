using System;
using System.Web;

namespace QuareNor.Tests
{
    /// <summary>Test-only module, added to the tests' copy of the site: hands the session's captcha code to the test.</summary>
    public class CaptchaModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.PostRequestHandlerExecute += delegate
            {
                var ctx = app.Context;
                if (ctx.Session != null && ctx.Session["QuareNor_Code"] != null)
                    try { ctx.Response.AppendHeader("X-Captcha", ctx.Session["QuareNor_Code"].ToString()); }
                    catch (HttpException) { } // the page flushed its output already
            };
        }

        public void Dispose() { }
    }
}
