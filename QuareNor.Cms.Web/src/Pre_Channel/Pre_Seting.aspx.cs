/*
 * Lets an admin edit a channel's keyword form HTML. The channel id is read from the id query value
 * on every request. The first GET fills the text box from the stored value, or from a
 * commented-out sample row when nothing is stored, and keeps the referring URL in a hidden field.
 * The edit button saves the trimmed text and then either redirects or shows a message. The hidden
 * field carries the first referrer across the postback, because on the postback the browser's
 * referrer is this page itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Channel
{
    public class Seting : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtKeyhtml;
        protected global::System.Web.UI.WebControls.Button btnEdit;
        protected global::System.Web.UI.WebControls.HiddenField hidReferrer;

        /// <summary>
        /// Parsed again on every request, including postbacks, because page fields are not kept
        /// between requests; a missing or non-numeric id leaves it 0, and 0 is passed on unchanged.
        /// </summary>
        private int infoId = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            int.TryParse(Request.QueryString["id"], out infoId);
            if (!IsPostBack)
            {
                // Binding only on the first GET keeps the text the admin typed on a postback
                // instead of reloading the stored value.
                BindData();
            }
        }

        private void BindData()
        {
            var info = new QuareNor.Cms.BLL.Channel().GetChannelInfo(infoId);
            // An empty stored value is shown as a sample row wrapped in an HTML comment; if the
            // admin saves it unchanged, that commented sample is what gets stored.
            if (info.keyhtml == "")
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<!-- 示例：\r\n");
                sb.Append("<tr>\r\n");
                sb.Append("    <td width=\"145\" align=\"right\" nowrap bgcolor=\"#F4FBFF\">评论状态:</td>\r\n");
                sb.Append("    <td width=\"1040\" bgcolor=\"#F4FBFF\">\r\n");
                sb.Append("        <input id=\"dat_comment_pic\" name=\"dat_comment_pic\" type=\"checkbox\" value=\"1\" /><label for=\"dat_comment_pic\">启用图片</label>\r\n");
                sb.Append("        <select name=\"dat_comment_type\" id=\"dat_comment_type\"><option value=\"0\">启用评论</option><option value=\"1\">禁用评论</option><option value=\"2\">评论登陆</option></select>\r\n");
                sb.Append("    </td>\r\n");
                sb.Append("</tr>\r\n");
                sb.Append("//-->");
                txtKeyhtml.Text = sb.ToString();
            }
            else
            {
                txtKeyhtml.Text = info.keyhtml;
            }
            // Set only while still empty, so a referrer captured once survives later postbacks;
            // with no referrer the field stays empty and the save falls back to the list page.
            if (hidReferrer.Value.Trim() == "")
            {
                var urlReferrer = Request.UrlReferrer;
                if (urlReferrer != null)
                {
                    hidReferrer.Value = urlReferrer.ToString();
                }
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            var bll = new QuareNor.Cms.BLL.Channel();


            // A false result shows an error message and does not redirect.
            if (!bll.UpdateKeyHtml(infoId, txtKeyhtml.Text.Trim()))
            {
                ShowMessager("关键字表单修改操作失败!", Type_Message.Error);
            }
            else
            {
                string referrer = hidReferrer.Value.Trim();
                string thisUrl = Request.Url == null ? Request.RawUrl : Request.Url.ToString();
                // An empty referrer, or one equal to this page's own URL, would lead back here, so
                // the list page is used instead, with GetBaseParams supplying the query after '?'.
                if (referrer == "" || referrer == thisUrl)
                {
                    Response.Redirect("List.aspx" + GetBaseParams("?"));
                }
                else
                {
                    // With a usable referrer, IsGotoMessager decides between a success message and
                    // returning to the referring page.
                    if (IsGotoMessager())
                    {
                        ShowMessager("关键字表单修改操作成功!", Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(referrer);
                    }
                }
            }
        }
    }
}
