/*
 * Adds an SMS template from the name, mobile numbers and content typed into the form. It then
 * returns to List.aspx, or shows a failure message if the add does not succeed.
 */
using System;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin.Pre_SmsTemplet
{
    public class Add : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtContent;
        protected global::System.Web.UI.WebControls.TextBox txtMobiles;
        protected global::System.Web.UI.WebControls.HiddenField hidAction;
        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
        }

        /// <summary>
        /// Fields are trimmed and the id is left unset; CheckReadOnly runs before anything is
        /// built.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            var info = new SmsTempletInfo();
            info.tmpname = txtName.Text.Trim();
            info.mobiles = txtMobiles.Text.Trim();
            info.content = txtContent.Text.Trim();
            // The redirect happens only when Add returns true. On false the user stays on the
            // filled form and sees the error message.
            if (new SmsTemplet().Add(info))
            {
                Response.Redirect("./List.aspx");
            }
            else
            {
                ShowMessager("添加短信模板失败！");
            }
        }
    }
}
