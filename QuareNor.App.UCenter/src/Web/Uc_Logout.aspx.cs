namespace QuareNor.App.UCenter.Web
{
    using QuareNor.Cms.Page;
    using QuareNor.Common;
    using System;

    /// <summary>
    /// Logs the member out, drops the remembered-login cookie that the login page sets and goes
    /// to the login page.
    /// </summary>
    public class Uc_Logout : SitePager
    {
        private string quarenorCookieUcode = "QuareNor_UserCode";

        protected void Page_Load(object sender, EventArgs e)
        {
            QuareNor.Cms.BLL.User.Logout();
            Utils.SetCookie(this.quarenorCookieUcode, "");
            base.Response.Redirect("./login.aspx");
        }
    }
}
