namespace QuareNor.App.UCenter.Web
{
    using QuareNor.Cms.BLL;
    using QuareNor.Cms.Custom;
    using QuareNor.Cms.Model;
    using QuareNor.Cms.Page;
    using QuareNor.Cms.Utility;
    using QuareNor.Common;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Member page for changing the password.
    /// </summary>
    public class Uc_Password : SitePager
    {
        protected System.Web.UI.WebControls.Button ibtnSubmit;
        protected HtmlForm form1;
        protected TextBox txtConfirmNewPassword;
        protected TextBox txtCurrentPassword;
        protected TextBox txtNewPassword;

        protected void ibtnSubmit_Click(object sender, EventArgs e)
        {
            UserInfo model = new UserInfo();
            string currentPassword = this.txtCurrentPassword.Text.Trim();
            string newPassword = this.txtNewPassword.Text.Trim();
            string confirmPassword = this.txtConfirmNewPassword.Text.Trim();
            string msgTitle = "";
            // Stays false unless ModifyPass runs and returns true.
            bool modified = false;
            // Checks run in order, so a mismatch message replaces the empty-password message when
            // both apply.
            if (currentPassword == "")
            {
                msgTitle = "原密码为空！";
            }
            if (newPassword != confirmPassword)
            {
                msgTitle = "两次密码不同！";
            }
            if (msgTitle == "")
            {
                // ModifyPass checks the current password itself, and refuses an empty new
                // password.
                modified = QuareNor.Cms.BLL.User.ModifyPass(base.GetUserName(), currentPassword, newPassword);
            }
            // The message is cleared first. So a ModifyPass call that returns false with no
            // validation message, for example a wrong current password, leaves the message empty.
            this.InitData();
            if (modified)
            {
                this.AssignData("msg", "修改密码成功！");
            }
            else if (msgTitle != "")
            {
                this.AssignData("msg", msgTitle);
            }
        }

        private void InitData()
        {
            this.AssignData("msg", "");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                if (base.IsLogined())
                {
                    this.InitData();
                }
                else
                {
                    base.Response.Redirect("./login.aspx");
                }
            }
            this.AssignData("copyright", DataHelper.CreateCopyright("UCenter", "3.6"));
        }
    }
}
