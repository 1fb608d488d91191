/*
 * Serves one email-template form for adding, editing or deleting, with the mode taken from the t
 * query value and the record from id. On the first load Page_Load picks the mode, fills the fields
 * through BindData and stores the mode in hidAction. On the submit postback btnUpdate_Click reads
 * that stored mode, builds an EmailTempletInfo from the fields, and adds or updates it, returning
 * to the list on success.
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
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_EmailTemplet
{
    public partial class SetEmailTemplet : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// Record id as text, read again from the query string on every request so the postback
        /// handler also has it; "0" means none was given.
        /// </summary>
        private string sid = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            string actions = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            this.sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();
            if (!IsPostBack)
            {
                switch (actions)
                {
                    case "add":

                        btnUpdate.Text = " 添加 ";
                        break;
                    case "edit":

                        btnUpdate.Text = " 修改 ";
                        // The template name cannot change while editing; only the title and
                        // content are saved under the existing id.
                        txtEmail.ReadOnly = true;
                        break;
                    case "delete":
                        // On success Delete redirects, which ends the response; on failure
                        // execution goes on into BindData, so the form still shows the record.
                        Delete();
                        break;
                    // An unknown or missing t still reaches BindData and is stored in hidAction,
                    // so a later submit lands in the unknown-operation branch.
                    default:
                        ShowMessager("字段绑定失败，请从正确路径入口！", MessageType.Error);
                        break;
                }
                BindData();
                hidAction.Value = actions;
            }
        }

        private void BindData()
        {
            // Skips loading in the add case, where id is absent and sid stays "0".
            if (sid != "" && sid != "0")
            {
                BLL.EmailTemplet bllTmp = new BLL.EmailTemplet();
                EmailTempletInfo model = bllTmp.GetEmailTempletInfo(int.Parse(sid));
                if (model != null)
                {
                    txtEmail.Text = model.tmpname;
                    txtTitle.Text = model.title;
                    fckBox.Value = model.content;
                }
            }
        }
        private void Delete()
        {
            CheckReadOnly();
            BLL.EmailTemplet bll = new BLL.EmailTemplet();
            if (bll.Delete(int.Parse(sid)))
            {
                Response.Redirect("./Admin.aspx");
            }
            else
            {
                ShowMessager("邮件模板删除失败！", MessageType.Error);
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            EmailTempletInfo model = new EmailTempletInfo();
            model.tmpname = txtEmail.Text.Trim();
            model.title = txtTitle.Text.Trim();
            model.content = fckBox.Value.Trim();
            // The mode comes from the hidden field, because the switch in Page_Load runs only on
            // the first load.
            if (hidAction.Value == "add")
            {
                //添加邮件模板
                BLL.EmailTemplet bll = new BLL.EmailTemplet();
                if (bll.Add(model))
                {
                    Response.Redirect("./Admin.aspx");
                }
                else
                {
                    ShowMessager("添加邮件模板失败！", MessageType.Error);
                }

            }
            else if (hidAction.Value == "edit")
            {
                model.id = int.Parse(sid);
                BLL.EmailTemplet bll = new BLL.EmailTemplet();
                if (bll.Update(model))
                {
                    Response.Redirect("./Admin.aspx");
                }
                else
                {
                    ShowMessager("修改邮件模板失败！", MessageType.Error);
                }
            }
            else
            {
                ShowMessager("修改邮件模板失败，未知操作！", MessageType.Error);
            }

        }
    }
}
