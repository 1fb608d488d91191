/*
 * Lets an administrator reply once to a comment. The first load shows the title and content of the
 * comment named by the id query value. The update button reloads that comment by its stored id,
 * merges in the reply and saves.
 */
using System;
using System.Web;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Comment
{
    public partial class Edit : AdminPager
    {
        Comment bllComment = new Comment();

        protected void Page_Load(object sender, EventArgs e)
        {
            base.CheckPower();//判断权限
            if (!IsPostBack)
            {
                InitData();
            }
        }

        private void InitData()
        {
            string id = Request.QueryString["id"] == null ? "" : Request.QueryString["id"].Trim();
            // The id query value must parse as an int, so a missing id makes int.Parse throw. A
            // null result leaves hidId and the display empty.
            CommentInfo modComment = bllComment.GetCommentInfo(int.Parse(id));
            if (modComment != null)
            {
                hidId.Value = id;
                litTitle.Text = "<div style='color:#ccc;'>" + HttpUtility.HtmlEncode(modComment.title) + "</div>";
                litContent.Text = modComment.content;
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            base.CheckReadOnly();

            CommentInfo modComment = bllComment.GetCommentInfo(int.Parse(hidId.Value.Trim()));
            if (modComment != null)
            {
                // A layer of 0 marks a comment that has already been answered. Otherwise
                // ReUpdateContent gets the reply, the admin's name and the layer plus one as text,
                // so layer 2 passes "3". The layer is then set to 0, which refuses any second
                // reply.
                if (modComment.layer != 0)
                {
                    int newlayer = modComment.layer + 1;
                    string newcontent = bllComment.ReUpdateContent(true, modComment.content, txtReply.Text.Trim(), adminer.username, newlayer.ToString());
                    modComment.content = newcontent;
                    modComment.layer = 0;
                    if (bllComment.UpdateContent(modComment.id, modComment.layer, modComment.content))
                    {
                        ShowMessager("回复成功！", MessageType.Ok);
                    }
                }
                else
                {
                    ShowMessager("您已回复过，回复失败！", MessageType.Error);
                }
            }
        }
    }
}
