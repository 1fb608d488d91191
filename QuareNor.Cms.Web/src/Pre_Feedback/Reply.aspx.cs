/*
 * Lets an admin edit a feedback entry's content and reply. The id from the query string is read
 * only on first load and kept in hidId. The update handler relies on hidId to reload the record on
 * postback, overwrite content and reply, and save it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Feedback
{
    public partial class Reply : AdminPager
    {
        private Feedback curFeedback = new Feedback();

        protected void Page_Load(object sender, EventArgs e)
        {
            base.CheckPower();//判断权限
            if (!IsPostBack)
            {
                string id = Request.QueryString["id"] == null ? "" : Request.QueryString["id"].Trim();

                // With no id nothing is loaded, and hidId stays empty.
                if (id != "")
                {
                    InitData(int.Parse(id));
                }
            }
        }

        private void InitData(int id)
        {
            FeedbackInfo modFeedback = curFeedback.GetFeedbackInfo(id);
            if (modFeedback != null)
            {
                hidId.Value = id.ToString();
                // The title is HTML-encoded because it goes into a Literal.
                litTitle.Text = "<div style='color:#ccc;'>" + HttpUtility.HtmlEncode(modFeedback.title) + "</div>";
                txtContent.Text = modFeedback.content;
                txtReply.Text = modFeedback.reply;
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            base.CheckReadOnly();

            // The record is fetched again instead of kept from the first load, so only content and
            // reply change and all other fields keep their stored values.
            FeedbackInfo modFeedback = curFeedback.GetFeedbackInfo(int.Parse(hidId.Value.Trim()));

            if (modFeedback != null)
            {
                modFeedback.content = txtContent.Text.Trim();
                modFeedback.reply = txtReply.Text.Trim();

                if (curFeedback.Update(modFeedback))
                {
                    ShowMessager("回复用户--<b>[" + modFeedback.username + "]</b>--成功！", MessageType.Ok);
                }
                else
                {
                    ShowMessager("回复用户--<b>[" + modFeedback.username + "]</b>--失败！", MessageType.Error);
                }
            }
            else
            {
                ShowMessager("回复用户失败！", MessageType.Error);
            }
        }
    }
}
