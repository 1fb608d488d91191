/*
 * Lists all channels in a repeater as an indented tree and lets an admin delete one. The orderby
 * query value picks between the two list queries. Each row's no_list_len sets its bold style, icon
 * and indent width. A successful delete rebinds the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Channel
{
    public partial class Admin : AdminPager
    {
        private Channel bllChannel = new Channel();
        /// <summary>
        /// This becomes false only when orderby is present and is not "order" in any letter case.
        /// When orderby is absent, the ordered list is used.
        /// </summary>
        private bool isOrder = true;
        protected string bindNoList = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (Request.QueryString["orderby"] != null && Request.QueryString["orderby"].ToLower() != "order")
                isOrder = false;

            if (!IsPostBack)
            {
                // This is loaded only on the first request, so after a postback it stays "".
                bindNoList = SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id).channel_no_list;
                BindData();
            }
        }

        private void BindData()
        {
            DataTable dt = isOrder ? bllChannel.GetOrderList("") : bllChannel.GetNolistList("");

            this.rptMenuList.DataSource = dt.DefaultView;
            this.rptMenuList.DataBind();
        }

        protected void rptMenuList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items are skipped, since they have no data row.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal LitFirst = (Literal)e.Item.FindControl("litFirst");
                Label LabName = (Label)e.Item.FindControl("labName");
                string format = "<span style=\" width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                string imgHtml = "<img src=../images/openfolder.gif align=absmiddle />";
                string imgHtml2 = "<img src=../images/folder.gif align=absmiddle />";
                string imgHtml3 = "<img src=../images/t.gif align=absmiddle />";
                DataRowView row = (DataRowView)e.Item.DataItem;
                int rowLength = int.Parse(row["no_list_len"].ToString());
                // A length of 1 marks a top-level channel, which is shown bold with the
                // open-folder icon.
                if (rowLength == 1)
                {
                    LabName.Font.Bold = true;
                    LitFirst.Text = imgHtml;
                }
                else
                {
                    // Deeper rows get a right-aligned span 20 pixels wide per level, holding the
                    // branch icon and then the folder icon. A row of length 3 is therefore 60
                    // pixels wide.
                    LitFirst.Text = String.Format(format, rowLength * 20, imgHtml3, imgHtml2);
                }
            }
        }

        protected void rptMenuList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // The read-only check runs before any command is dispatched.
            CheckReadOnly();
            HiddenField hidId = (HiddenField)e.Item.FindControl("hidId");
            switch (e.CommandName.ToLower())
            {
                case "btndelete":
                    {
                        // The channel is deleted by the id held in the row's hidden field. Only on
                        // success is the list rebound, so it shows the removal.
                        if (bllChannel.Delete(int.Parse(hidId.Value)))
                        {
                            BindData();
                        }
                        else
                        {
                            ShowMessager("删除操作失败!", MessageType.Error);
                        }
                        break;
                    }
            }
        }
    }
}
