/*
 * Admin page that edits one e-mail template, chosen by the id query value. The first load fills
 * the name, subject and editor content from the stored template and keeps the referring URL in a
 * hidden field. The update button reloads the template by the same id, overwrites those three
 * fields and saves it. It then sends the user to the list, back to the referrer, or to a message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;

using QuareNor.Safe;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_EmailTemplet
{
    public partial class Edit : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// Reset from the query string on every request, including postbacks, so the update saves
        /// the same id that was loaded.
        /// </summary>
        private string sid = "0";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            // A missing id becomes "0". A non-numeric id makes int.Parse throw, both on the first
            // load and on update.
            sid = Request.QueryString["id"]==null ? "0":Request.QueryString["id"].Trim();
            if (!IsPostBack)
            {
                BindData(int.Parse(sid));
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData(int id)
        {
            EmailTempletInfo fModel = new EmailTemplet().GetEmailTempletInfo(id);
            // If no template exists for the id, the fields stay empty.
            if (fModel != null)
            {
                this.txtEmail.Text = fModel.tmpname;
                this.txtTitle.Text = fModel.title;
                this.fckBox.Value = fModel.content;
            }
            // Stored only while the hidden field is empty, and the field survives postbacks, so it
            // keeps the page the user came from rather than this page.
            if (hidReferrer.Value.Trim() == "")
            {
                Uri url = Request.UrlReferrer;
                if (url != null)
                {
                    hidReferrer.Value = url.ToString();
                }
            }

        }

        /// <summary>
        /// 修改
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            BLL.EmailTemplet bll = new EmailTemplet();
            EmailTempletInfo fModel = bll.GetEmailTempletInfo(int.Parse(sid));
            fModel.tmpname = this.txtEmail.Text.Trim();
            fModel.title = this.txtTitle.Text.Trim();
            fModel.content = this.fckBox.Value.Trim();
            if (new EmailTemplet().Update(fModel))
            {
                string referrer = this.hidReferrer.Value.Trim();
                string currentUrl = Request.Url == null ? Request.RawUrl : Request.Url.ToString();
                // With no referrer, or a referrer pointing at this same URL, going back would
                // return here, so the list page is used instead.
                if (referrer == "" || referrer == currentUrl)
                {
                    Response.Redirect("./List.aspx" + GetBaseParams("?"));
                }
                else
                {
                    // IsGotoMessager chooses between showing a success message and returning
                    // straight to the referrer.
                    if (IsGotoMessager())
                    {
                        ShowMessager("修改成功！", Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(referrer);
                    }
                }
            }
            else
            {
                ShowMessager("修改邮件模板失败！", Type_Message.Error);
            }
        }
    }
}
