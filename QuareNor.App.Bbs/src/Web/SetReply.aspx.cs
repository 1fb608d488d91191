/*
 * Admin page for answering a single forum reply. After the AdminPager power check, and only when
 * the forum is installed, the first request loads the reply named by the id query value. It keeps
 * the id in hidId for the postback and shows the title HTML-encoded and the content as stored
 * markup. The update button reloads the reply by that hidden id and merges the admin's answer into
 * it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuareNor;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.App.Bbs.BLL;
using QuareNor.App.Bbs.Model;
using QuareNor.App.Bbs;

namespace QuareNor.App.Bbs.Web
{
    public class SetReply : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HiddenField hidId;
        protected Literal litTitle;
        protected Literal litContent;
        protected TextBox txtReply;
        protected RequiredFieldValidator RequiredFieldValidator6;
        protected Button btnUpdate;

        QuareNor.App.Bbs.BLL.Reply bllReply = new QuareNor.App.Bbs.BLL.Reply();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                if (BbsConfig.assSetuped)
                {
                    BindData();
                }
                else
                {
                    ShowMessager("您未安装论坛系统，请先安装后再使用！", Type_Message.Error);
                }
            }
        }

        private void BindData()
        {
            // A missing id becomes "0". When no reply is found, nothing is bound and hidId stays
            // empty.
            string id = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();
            ReplyInfo model = this.bllReply.GetReplyInfo(int.Parse(id));
            if (model != null)
            {
                this.hidId.Value = id;
                this.litTitle.Text = "<div style='color:#ccc;'>" + HttpUtility.HtmlEncode(model.title) + "</div>";
                this.litContent.Text = model.content;
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            ReplyInfo model = this.bllReply.GetReplyInfo(int.Parse(this.hidId.Value.Trim()));
            if (model != null)
            {
                // A layer of 0 counts as already answered and is refused. Otherwise
                // ReUpdateContent merges the stored content, the trimmed answer and the admin's
                // user name, with layer + 1 passed as text (layer 2 passes "3"). The layer is then
                // stored as 0, so any second answer is refused.
                if (model.layer != 0)
                {
                    int layer = model.layer + 1;
                    string content = this.bllReply.ReUpdateContent(true, model.content, this.txtReply.Text.Trim(), adminer.username, layer.ToString());
                    model.content = content;
                    model.layer = 0;
                    if (this.bllReply.UpdateContent(model.id, model.layer, model.content))
                    {
                        ShowMessager("回复成功！", Type_Message.Ok);
                    }
                }
                else
                {
                    ShowMessager("您已回复过，回复失败！", Type_Message.Error);
                }
            }
        }
    }
}
