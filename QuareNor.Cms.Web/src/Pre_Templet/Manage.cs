/*
 * Shows every channel as a tree, with the template types each one has and links to add or list
 * that channel's templates. BindData loads the template dictionary and then binds all channels.
 * For each row, the repeater's ItemDataBound builds an icon chosen from depth and the is_single
 * flag, four tick or cross cells, and the option links.
 */
using System.Collections.Generic;
using System.Text;

namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
    public partial class Manage : QuareNor.Cms.Page.AdminPager
    {
        QuareNor.Cms.BLL.Templet bllTemplet = new QuareNor.Cms.BLL.Templet();
        QuareNor.Cms.BLL.Channel bllChannel = new QuareNor.Cms.BLL.Channel();
        /// <summary>
        /// Maps channel id text to template text. It must be loaded before DataBind because the
        /// item handler reads it.
        /// </summary>
        Dictionary<string, string> dic = null;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                BindData();
            }
        }

        private void BindData()
        {
            dic = bllTemplet.GetHasTempletDictionary();
            System.Data.DataTable dtCategory = bllChannel.GetOrderList("");
            this.rptStaticTemplets.DataSource = dtCategory.DefaultView;
            this.rptStaticTemplets.DataBind();

        }

        protected void rptStaticTemplets_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem
                || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item)
            {
                System.Web.UI.WebControls.Literal litFirst = (System.Web.UI.WebControls.Literal)e.Item.FindControl("litFirst"); //首行
                System.Web.UI.WebControls.Label labName = (System.Web.UI.WebControls.Label)e.Item.FindControl("labName"); //名称
                System.Web.UI.WebControls.Literal litHasTemplet = (System.Web.UI.WebControls.Literal)e.Item.FindControl("litHasTemplet");
                System.Web.UI.WebControls.Literal litOption = (System.Web.UI.WebControls.Literal)e.Item.FindControl("litOption");

                string font_part = "<span style=\"width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";

                //是否有子类 01
                string IS_SIGN = "<img src=\"../images/openfolder.gif\" align=\"absmiddle\" />";
                //菜单图标 02
                string FOLDER = "<img src=\"../images/folder.gif\" align=\"absmiddle\" />";
                //菜单开始01
                string txt = "<img src=\"../images/t.gif\" align=\"absmiddle\" />";
                //单页
                //菜单图标 03
                string is_single_txt = "<img src=../images/file.gif align=absmiddle />";
                //菜单单页
                //菜单图标 04
                string is_single_signent = "<img src=../images/fopenfolder.gif align=absmiddle />";//有子菜单的单页

                // dr is the DataRowView behind the row; its no_list_len, is_single and id columns
                // drive everything below.
                System.Data.DataRowView dr = ((System.Data.DataRowView)e.Item.DataItem);
                int no_list_len = System.Convert.ToInt32(dr["no_list_len"]);
                // Top-level rows (no_list_len 1) are bold. They get the single-page open-folder
                // icon when is_single is "1" and the plain open-folder icon otherwise.
                if (no_list_len == 1)
                {
                    labName.Font.Bold = true;
                    if (dr["is_single"].ToString() == "1")
                    {
                        litFirst.Text = is_single_signent;
                    }
                    else
                    {
                        litFirst.Text = IS_SIGN;
                    }
                }
                else
                {
                    // Deeper rows get a right-aligned span of no_list_len * 20 pixels, so depth 2
                    // gives 40px. The span holds the t image, then the file icon for single pages
                    // or the folder icon for the rest.
                    if (dr["is_single"].ToString() == "1")
                    {
                        litFirst.Text = string.Format(font_part, no_list_len * 20, txt, is_single_txt);
                    }
                    else
                    {
                        litFirst.Text = string.Format(font_part, no_list_len * 20, txt, FOLDER);
                    }
                }

                string unique_page_temp = "empty";
                // When the id is not in dic, TryGetValue sets the out value to null, so the next
                // line puts "empty" back.
                dic.TryGetValue(dr["id"].ToString(), out unique_page_temp);
                if (unique_page_temp == null) unique_page_temp = "empty";

                StringBuilder sb = new StringBuilder();
                // A cell shows a tick when the PageType number occurs after the first character of
                // the text. "empty" has no digits, so a channel without templates gets four
                // crosses. The order here is Aspx, Index, Show, List.
                sb.Append(unique_page_temp.IndexOf(((int)QuareNor.Cms.Custom.PageType.Aspx).ToString()) > 0 ? "<td><span class='span_y'>√</span></td>" : "<td><span class='span_n'>X</span></td>");
                sb.Append(unique_page_temp.IndexOf(((int)QuareNor.Cms.Custom.PageType.Index).ToString()) > 0 ? "<td><span class='span_y'>√</span></td>" : "<td><span class='span_n'>X</span></td>");
                sb.Append(unique_page_temp.IndexOf(((int)QuareNor.Cms.Custom.PageType.Show).ToString()) > 0 ? "<td><span class='span_y'>√</span></td>" : "<td><span class='span_n'>X</span></td>");
                sb.Append(unique_page_temp.IndexOf(((int)QuareNor.Cms.Custom.PageType.List).ToString()) > 0 ? "<td><span class='span_y'>√</span></td>" : "<td><span class='span_n'>X</span></td>");

                litHasTemplet.Text = sb.ToString();

                // Both links pass the channel id as cid, one to Add.aspx and one to List.aspx.
                litOption.Text = "<a href='Add.aspx?cid=" + dr["id"].ToString() + "'>添加</a> | <a href='List.aspx?cid=" + dr["id"].ToString() + "'>管理</a>";
            }
        }
    }
}
