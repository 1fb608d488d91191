/*
 * For each channel of the current admin's system model, shows the channel tree and whether List,
 * Index, Show and Aspx templates exist. The model's channel_no_list selects the channels and the
 * template dictionary is loaded. The repeater's ItemDataBound then draws, for each row, an
 * indented icon and four tick or cross cells from that dictionary.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
    public partial class Admin : AdminPager
    {
        private Templet bllTemplet = new Templet();
        private Channel bllChannel = new Channel();
        /// <summary>
        /// Keyed by channel id as text. BindData fills it before DataBind because ItemDataBound
        /// reads it while the rows are bound.
        /// </summary>
        Dictionary<string, string> dic = null;
        protected string bindNoList = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                // bindNoList must be set before BindData, which passes it to GetOrderList.
                bindNoList = SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id).channel_no_list;
                BindData();
            }
        }

        private void BindData()
        {
            dic = bllTemplet.GetHasTempletDictionary();
            DataTable dt = bllChannel.GetOrderList(bindNoList);

            rptStaticTemplets.DataSource = dt.DefaultView;
            rptStaticTemplets.DataBind();
        }

        protected void rptStaticTemplets_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal LitFirst = (Literal)e.Item.FindControl("litFirst");
                Label LabName = (Label)e.Item.FindControl("labName");
                Literal LitHasTemplet = (Literal)e.Item.FindControl("litHasTemplet");
                
                string format = "<span style=\"width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                string imgHtml = "<img src=\"../images/openfolder.gif\" align=\"absmiddle\" />";
                string imgHtml2 = "<img src=\"../images/folder.gif\" align=\"absmiddle\" />";
                string imgHtml3 = "<img src=\"../images/t.gif\" align=\"absmiddle\" />";
                DataRowView row = (DataRowView)e.Item.DataItem;
                // no_list_len gives the row's depth. Depth 1 rows are bold with an open-folder
                // icon. Deeper rows get a right-aligned span 20 pixels wide per level, so depth 3
                // gives 60px holding the t and folder images.
                int rowLength = Convert.ToInt32(row["no_list_len"]);

                if (rowLength == 1)
                {
                    LabName.Font.Bold = true;
                    LitFirst.Text = imgHtml;
                }
                else
                {
                    LitFirst.Text = String.Format(format, rowLength * 20, imgHtml3, imgHtml2);
                }
                string templetString = "empty";
                // For a key that is not present, TryGetValue sets the out value to null and
                // overwrites "empty", which is why the next line restores it.
                dic.TryGetValue(row["id"].ToString(), out templetString);
                templetString = templetString == null ? "empty" : templetString;
                StringBuilder sbHtml = new StringBuilder();
                // Each cell is a tick when the PageType's number appears after the first character
                // of the text, and a cross otherwise. "empty" holds no digits, so a channel
                // without templates gets four crosses. Cells go out in the order List, Index,
                // Show, Aspx.
                sbHtml.Append(templetString.IndexOf(((int)PageType.List).ToString()) > 0 ? "<td><span class='span_y'>√</span></td>" : "<td><span class='span_n'>×</span></td>");
                sbHtml.Append(templetString.IndexOf(((int)PageType.Index).ToString()) > 0 ? "<td><span class='span_y'>√</span></td>" : "<td><span class='span_n'>×</span></td>");
                sbHtml.Append(templetString.IndexOf(((int)PageType.Show).ToString()) > 0 ? "<td><span class='span_y'>√</span></td>" : "<td><span class='span_n'>×</span></td>");
                sbHtml.Append(templetString.IndexOf(((int)PageType.Aspx).ToString()) > 0 ? "<td><span class='span_y'>√</span></td>" : "<td><span class='span_n'>×</span></td>");

                LitHasTemplet.Text = sbHtml.ToString();
            }
        }
    }
}
