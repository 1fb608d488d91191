/*
 * Runs an admin login page: first loads show the client IP, and any request whose session already
 * holds an admin is sent to Default.aspx. Submitting checks the captcha, then calls
 * BLL.Adminer.Login. Success records the login and redirects to Default.aspx; any failure shows an
 * alert and returns to Login.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using QuareNor.Safe;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin
{
    public class Pre_Login : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Literal litIP;
        protected HtmlInputText username;
        protected HtmlInputPassword password;
        protected HtmlInputText captcha;
        protected Button btnSubmit;

        BLL.Adminer curAdminer = new BLL.Adminer();

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadPage();
            if (!Page.IsPostBack)
            {
                string curip = QuareNor.Common.Utils.GetRealIP().Trim();
                // A blank IP leaves the literal empty rather than showing a bare "IP:" prefix.
                litIP.Text = (curip == "" ? "" : "IP:" + curip);
            }
            // This check also runs on postbacks, and Response.Redirect ends the response, so a
            // logged-in session never reaches the click handler.
            if (Session["QuareNor_Adminer"] != null)
            {
                Response.Redirect("./Default.aspx");
            }
        }

        private void LoadPage()
        {
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string userName = username.Value.Trim();
            string password = this.password.Value.Trim();
            string err_msg;
            var admin = new QuareNor.Pack.Imager.VerifyCoder(System.Web.HttpContext.Current);
            // The comparison ignores case. A blank entry is rejected even if Get also returns
            // blank.
            if ((captcha.Value.Trim() != "") && (captcha.Value.Trim().ToUpper() == admin.Get().ToUpper()))
            {
                if (curAdminer.Login(userName, password, out err_msg))
                {
                    string curip = QuareNor.Common.Utils.GetRealIP();
                    // Runs only after Login succeeds, logging the caller's IP with the user name.
                    curAdminer.Logined(curip, userName, "后台登陆");
                    Response.Redirect("./Default.aspx");
                }
                else
                {
                    JScript.AlertAndRedirect(err_msg, "./Login.aspx");
                }
            }
            else
            {
                JScript.AlertAndRedirect("验证码错误！", "./Login.aspx");
            }
        }
    }
}
