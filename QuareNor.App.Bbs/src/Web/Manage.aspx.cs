/*
 * Admin page that lists forum sections in a repeater as a two-level tree. Page_Load first runs the
 * AdminPager power check. On the first request it binds the section view only when the forum is
 * installed, and otherwise shows an error message. Postbacks never rebind.
 */
using System;
using System.Data;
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
    public class Manage : AdminPager
    {
        protected HtmlForm form1;
        protected Repeater rptStaticTemplets;

        QuareNor.App.Bbs.BLL.Section bllSection = new QuareNor.App.Bbs.BLL.Section();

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
            // Rows appear in the order GetViewList returns them. The tree look depends on that
            // order, because each row is styled on its own without looking at its neighbours.
            DataTable dataTable = bllSection.GetViewList();
            rptStaticTemplets.DataSource = dataTable.DefaultView;
            rptStaticTemplets.DataBind();
        }

        protected void rptStaticTemplets_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows carry a DataItem, so header, footer and separator items are skipped.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litFirst = (Literal)e.Item.FindControl("litFirst");
                Label labName = (Label)e.Item.FindControl("labName");
                Literal litHasTemplet = (Literal)e.Item.FindControl("litHasTemplet");
                string format = "<span style=\"width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                string firstIcon1 = "<img src=\"../images/openfolder.gif\" align=\"absmiddle\" />";
                string firstIcon2 = "<img src=\"../images/folder.gif\" align=\"absmiddle\" />";
                string firstIcon3 = "<img src=\"../images/t.gif\" align=\"absmiddle\" />";

                DataRowView rowView = (DataRowView)e.Item.DataItem;
                // A parent_id of "0" marks a top-level section, which gets a bold name and the
                // open-folder icon. Any other row gets a 40px right-aligned span holding the
                // branch and folder icons, which indents it under its parent.
                if (rowView["parent_id"].ToString() == "0")
                {
                    labName.Font.Bold = true;
                    litFirst.Text = firstIcon1;
                }
                else
                {
                    litFirst.Text = string.Format(format, 40, firstIcon3, firstIcon2);
                }
            }
        }
    }
}
