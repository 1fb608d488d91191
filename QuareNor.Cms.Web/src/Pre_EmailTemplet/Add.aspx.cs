/*
 * Creates an email template from the admin form. Page load only checks access. The button handler
 * copies the name, title and editor content into a new record and saves it.
 */
using System;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_EmailTemplet
{
    public partial class Add : AdminPager
    {
        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
        }
        #endregion

        #region 按钮 ==========================================================
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // 判断是否为演示系统
            CheckReadOnly();

            EmailTempletInfo infoM = new EmailTempletInfo();
            infoM.tmpname = txtEmail.Text.Trim();
            infoM.title = txtTitle.Text.Trim();
            infoM.content = fckBox.Value.Trim();
            // On success the browser moves to the template list; on failure the form stays and an
            // error message is shown.
            if (new EmailTemplet().Add(infoM))
            {
                Response.Redirect("./List.aspx");
            }
            else
            {
                // 提示添加邮件模板失败！
                this.ShowMessager("添加邮件模板失败！", Type_Message.Error);
            }
        }
        #endregion
    }
}
