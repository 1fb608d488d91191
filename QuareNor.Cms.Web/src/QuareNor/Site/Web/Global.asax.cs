/*
 * Application and session event handlers. At start-up the site installs its URL rewriter, loads
 * configuration into static settings and starts the auto-updater. Each session start and end is
 * reported to IUser's online tracking, which is reset when the application ends.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

using FredCK.FCKeditorV2;

using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;

namespace QuareNor.Site.Web
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            Cms.Custom.Http.FileModule.baseRewriter = new Cms.Page.PageRewriter();
            //取配置项目赋给静态变量
            SiteConfig.Init();
            Cms.Page.AutoUpdater.Start();
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            IUser.AddOnline();
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {
        }

        protected void Session_End(object sender, EventArgs e)
        {
            // When the session holds a logged-in user under this key, that user's entry for this
            // session id is removed before DelOnline runs. Session_End is raised only for
            // in-process session state.
            string sess_name = "QuareNor_User";
            if (Session[sess_name] != null)
            {
                IUser.DelOnlineUser(Session[sess_name].ToString(), Session.SessionID);
            }
            IUser.DelOnline();
        }

        protected void Application_End(object sender, EventArgs e)
        {
            IUser.ReSetOnline();
        }
    }
}
