/*
 * Creates a new account when registration is enabled. It checks the captcha, the password
 * confirmation and whether the user name is taken, then may mail a message built from an email
 * template. WebConfig.UsersRegister sets the mode: zero or less turns registration off, and 2 also
 * stores an email code and grade 3. Results are reported through JScript.AlertAndRedirect, and
 * unexpected exceptions become a generic error alert.
 */
namespace QuareNor.App.UCenter.Web
{
    using QuareNor.Cms.BLL;
    using QuareNor.Cms.Custom;
    using QuareNor.Cms.Model;
    using QuareNor.Cms.Utility;
    using QuareNor.Common;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Uc_Register : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Button ibtnSubmit;
        protected string copyright = "";
        protected HtmlForm form1;
        private string msgTitle = "";
        protected TextBox comfirmPassword;
        protected TextBox email;
        protected TextBox nickname;
        protected TextBox password;
        protected TextBox userName;
        protected TextBox verifyCode;

        protected void ibtnSubmit_Click(object sender, EventArgs e)
        {
            // Registration is enabled only when UsersRegister is above zero; otherwise the user
            // gets the disabled notice.
            if (WebConfig.UsersRegister > 0)
            {
                // The captcha is compared without regard to case; an empty code never matches.
                QuareNor.Pack.Imager.VerifyCoder coder = new QuareNor.Pack.Imager.VerifyCoder(System.Web.HttpContext.Current);
                if (this.verifyCode.Text.Trim() == "" || this.verifyCode.Text.Trim().ToUpper() != coder.Get().ToUpper())
                {
                    JScript.AlertAndRedirect("注册失败，验证码错误！", "./register.aspx");
                }
                DataRow userDataRow = QuareNor.Cms.BLL.User.GetUserDataRow("0");
                string firstUserName = (userDataRow != null) ? userDataRow[WebConfig.GetUserField("username")].ToString() : "";
                UserInfo model = new UserInfo();
                try
                {
                    // Fields are keyed by the configured column names, so the stored record
                    // follows the site's user-field mapping.
                    model.AddField(WebConfig.GetUserField("username"), this.userName.Text.Trim());
                    model.AddField(WebConfig.GetUserField("nickname"), this.nickname.Text.Trim());
                    model.AddField(WebConfig.GetUserField("email"), this.email.Text.Trim());
                    string passwordText = this.password.Text.Trim();
                    string confirmText = this.comfirmPassword.Text.Trim();
                    if (passwordText == confirmText)
                    {
                        // Only the hash of the trimmed password is stored. The confirmation must
                        // match it exactly after trimming.
                        model.AddField(WebConfig.GetUserField("password"), QuareNor.Cms.BLL.User.Hasher(passwordText));
                        // In mode 2, a generated code goes into email_code and the new user gets
                        // grade 3.
                        if (WebConfig.UsersRegister == 2)
                        {
                            string longNoString = SysManager.GetLongNoString();
                            model.AddField(WebConfig.GetUserField("email_code"), longNoString);
                            model.AddField(WebConfig.GetUserField("grade"), 3);
                        }
                        // A taken user name is refused like a failed add.
                        if (!QuareNor.Cms.BLL.User.Exists(this.userName.Text.Trim()) && QuareNor.Cms.BLL.User.Add(model))
                        {
                            // The template id comes from UcConfig. Without a template the
                            // registration still succeeds, with no mail text appended.
                            EmailTempletInfo emailTempletInfo = new EmailTemplet().GetEmailTempletInfo(UcConfig.registerEmailTempletId);
                            string mailResult = "";
                            if (emailTempletInfo != null)
                            {
                                // {webname} is replaced in both title and content, while
                                // {username} and {linkurl} are replaced only in the content. The
                                // link is SiteUrl followed by "/ucenter/info.aspx?uid=" and the
                                // user name, for example "?uid=user1".
                                string title = emailTempletInfo.title.Replace("{webname}", WebConfig.SiteName);
                                string content = emailTempletInfo.content.Replace("{webname}", WebConfig.SiteName);
                                content = content.Replace("{username}", model.GetFieldToString("username"));
                                content = content.Replace("{linkurl}", WebConfig.SiteUrl + "/ucenter/info.aspx?uid=" + model.GetFieldToString("username"));
                                mailResult = this.SendEmail(model.GetFieldToString("email"), title, content);
                            }
                            // mailResult holds what Mail.Send returned, or SendEmail's error text,
                            // and is appended to the success alert.
                            JScript.AlertAndRedirect("注册成功!" + mailResult, "./index.aspx");
                        }
                        else
                        {
                            JScript.AlertAndRedirect("注册失败!", "./register.aspx");
                        }
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // AlertAndRedirect ends the response by aborting the thread; that is no error.
                    throw;
                }
                catch
                {
                    // Any other exception while building or saving the record ends up here.
                    JScript.AlertAndRedirect("注册异常，请联系管理员!", "./register.aspx");
                }
            }
            else
            {
                JScript.AlertAndRedirect("注册失败，管理员已禁用注册！", "./register.aspx");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.copyright = DataHelper.CreateCopyright("UCenter", "3.6");
        }

        /// <summary>
        /// Sends through the configured account and server. The port is parsed from configuration
        /// text, so a non-numeric port, like any send failure, returns the fixed error text instead
        /// of throwing.
        /// </summary>
        private string SendEmail(string account, string title, string content)
        {
            try
            {
                return Mail.Send(WebConfig.EmailsAccount, WebConfig.EmailsPassword, WebConfig.EmailsServiceaddress, int.Parse(WebConfig.EmailsServiceport), WebConfig.EmailsEnablessl, WebConfig.EmailsBackaddress, WebConfig.EmailsNickname, account, title, content);
            }
            catch
            {
                return "邮件发送异常,可能配置错误！";
            }
        }
    }
}
