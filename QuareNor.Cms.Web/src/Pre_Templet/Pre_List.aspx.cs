/*
 * Lists the templates of one section in a repeater, and on first load can delete one template
 * before listing. Page_Load reads the query string, runs the optional delete, looks up the section
 * title and then binds. ItemDataBound turns each row's numeric type into a label.
 */
using System;
using System.Data;

using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
	public class Pre_List : AdminPager
	{
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater rptStaticTemplets;

        Templet bllTemplet = new Templet();
        /// <summary>
        /// Parsed from the "id" query value and used only as the target of a delete.
        /// </summary>
        int infoId = 0;
        // 当前模型ID
        int channelId = 0;
        /// <summary>
        /// Read by the page markup; stays empty unless a positive "cid" is given.
        /// </summary>
        protected string channelName = "";

		protected void Page_Load(object sender, EventArgs e)
		{
            CheckPower();
            if (!IsPostBack)
            {
                string thetype = Request.QueryString["t"] == null ? "" : Request.QueryString["t"];
                int.TryParse(Request.QueryString["id"], out infoId);
                int.TryParse(Request.QueryString["cid"], out channelId);

                // Deleting needs both t=delete and a positive id, and CheckReadOnly runs first.
                // The list is bound afterwards, so it reflects the delete.
                if (thetype == "delete" && infoId > 0)
                {
                    CheckReadOnly();
                    bllTemplet.Delete(infoId);
                }

                // 获取当前模型
                if (channelId > 0)
                {
                    channelName = Cms.BLL.Channel.GetTitle(channelId);
                }

                BindData();
            }
		}

		private void BindData()
		{
			DataTable dt = bllTemplet.GetList(channelId, -1, -1);
			this.rptStaticTemplets.DataSource = dt.DefaultView;
			this.rptStaticTemplets.DataBind();
		}

        protected void rptStaticTemplets_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Only Item and AlternatingItem rows are bound to data; header, footer and separator
            // items are skipped.
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem ||
                e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item)
            {
                System.Web.UI.WebControls.Literal litType = (System.Web.UI.WebControls.Literal)e.Item.FindControl("litType");
                DataRowView row = (DataRowView)e.Item.DataItem;
                string type = row["type"].ToString();
                // Codes 0 to 3 map to fixed labels, and any other value shows 未知. Type 3 is the
                // content template that the add and edit pages refuse for single-page sections.
                switch (type)
                {
                    case "0":
                        litType.Text = "动态";
                        break;
                    case "1":
                        litType.Text = "聚合";
                        break;
                    case "2":
                        litType.Text = "列表";
                        break;
                    case "3":
                        litType.Text = "内容";
                        break;
                    default:
                        litType.Text = "未知";
                        break;
                }
            }
        }
	}
}
