/*
 * Signs a user in after a captcha and password check, optionally stores a remember-me cookie, and
 * sends the user to the index page. On a first request, Page_Load sends an already logged-in user
 * straight to the index.
 */
namespace QuareNor.App.UCenter.Web
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using QuareNor.Cms.BLL;
    using QuareNor.Cms.Custom;
    using QuareNor.Cms.Model;
    using QuareNor.Cms.Page;
    using QuareNor.Cms.Utility;
    using QuareNor.Common;
    using QuareNor.Pack.Imager;

    public class Uc_Login : SitePager
    {
        /// <summary>
        /// Name of the cookie that holds the remember-me value in the form userName|code.
        /// </summary>
        private string quarenorCookieUcode = "QuareNor_UserCode";
        protected CheckBox cbxRsistent;
        protected string copyright = "";
        protected HtmlForm form1;
        private string msgTitle = "";
        protected System.Web.UI.WebControls.Button ibtnSubmit;
        protected TextBox txtPassword;
        protected TextBox txtUserName;
        protected TextBox txtVerifyCode;

        protected void ibtnSubmit_Click(object sender, EventArgs e)
        {
            string msg = "";
            string userName = this.txtUserName.Text.Trim();
            string password = this.txtPassword.Text.Trim();
            VerifyCoder coder = new VerifyCoder(HttpContext.Current);
            // The captcha is compared without regard to case, and an empty code never matches. It
            // is checked before the password, so a wrong code never reaches the login call.
            if (this.txtVerifyCode.Text.Trim() != "" && this.txtVerifyCode.Text.Trim().ToUpper() == coder.Get().ToUpper())
            {
                if (QuareNor.Cms.BLL.User.Login(userName, password, out msg))
                {
                    // For a persistent login, a fresh code is generated, saved for the user and
                    // written to the cookie. For example, user1 gets the value "user1|" followed
                    // by that code.
                    if (this.cbxRsistent.Checked)
                    {
                        string longNoString = SysManager.GetLongNoString();
                        QuareNor.Cms.BLL.User.UpdatePassCode(userName, longNoString);
                        Utils.SetCookie(this.quarenorCookieUcode, userName + "|" + longNoString);
                    }
                    // Logined runs before the redirect, because Response.Redirect ends the
                    // response.
                    new QuareNor.Cms.BLL.User().Logined(userName);
                    base.Response.Redirect("./index.aspx");
                }
                else
                {
                    // Both failures send the user back to the login page with an alert, with
                    // different texts for a bad password and a bad captcha.
                    JScript.AlertAndRedirect("登录失败，用户名或密码错误！", "./login.aspx");
                }
            }
            else
            {
                JScript.AlertAndRedirect("登录失败，验证码错误！", "./login.aspx");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // This reads as "not a postback and logged in". A postback is never redirected here,
            // so a login submit reaches the click handler.
            if (!(base.IsPostBack || !base.IsLogined()))
            {
                base.Response.Redirect("./index.aspx");
            }
            this.copyright = DataHelper.CreateCopyright("UCenter", "3.6");
        }
    }
}
