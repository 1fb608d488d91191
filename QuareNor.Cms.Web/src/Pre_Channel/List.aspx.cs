/*
 * Shows the channel tree in a repeater and lets the admin reorder or delete channels. The
 * "orderby" query value picks between the ordered list and the no-list order. An "order" value of
 * "up" or anything else swaps a channel's position with its neighbour before the list is bound.
 * BindData first fills a map from model id to model name, which the markup reads through
 * GetSysModelName during binding. ItemDataBound draws folder icons and indentation from each row's
 * depth, and ItemCommand handles deletes.
 */
using System;
using Convert = System.Convert;
using Exception = System.Exception;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;
using System.Data;
using QuareNor.Common;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using System.Web.UI.WebControls;

namespace QuareNor.Cms.Web.Admin.Pre_Channel
{
    public partial class List : AdminPager
    {
        private Channel bllChannel = new Channel();
        /// <summary>
        /// Stays true unless "orderby" is present and is not "order" in any letter case. When
        /// false, BindData uses GetNolistList.
        /// </summary>
        private bool isOrder = true;
        private Dictionary<string, string> sysModelList = new Dictionary<string, string>();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (Request.QueryString["orderby"] != null && Request.QueryString["orderby"].ToLower() != "order")
            {
                isOrder = false;
            }
            if (!IsPostBack)
            {
                string orderType = Request.QueryString["order"] != null ? Request.QueryString["order"].Trim() : "";
                if (orderType != "")
                {
                    // The swap runs before binding so the list shows the new order. On failure the
                    // method returns without binding, so only the error message appears.
                    if (!SwapOrder(orderType))
                    {
                        ShowMessager("排序操作失败！", Type_Message.Error);
                        return;
                    }
                }
                BindData();
            }
        }

        private void BindData()
        {
            SysModel sysModel = new SysModel();
            DataTable dt = sysModel.GetList("");
            foreach (DataRow dr in dt.Rows)
            {
                // The map must be filled before DataBind because GetSysModelName is called while
                // rows bind. Dictionary.Add throws if two rows share an id.
                sysModelList.Add(dr["id"].ToString(), dr["name"].ToString());
            }

            DataTable dtlist = isOrder ? bllChannel.GetOrderList("") : bllChannel.GetNolistList("");
            rptMenuList.DataSource = dtlist.DefaultView;
            rptMenuList.DataBind();
        }

        /// <summary>
        /// Finds the nearest neighbour by the [order] column and swaps the two. With current order
        /// 5 and others at 3, 4 and 7, "up" looks for orders below 5 sorted descending, so it picks
        /// 4. Any other value looks above 5 sorted ascending and picks 7. A missing id or a
        /// non-numeric result gives false, which is also the outcome at the top or bottom of the
        /// list.
        /// </summary>
        private bool SwapOrder(string orderType)
        {
            int id = 0;
            int.TryParse(Request.QueryString["id"], out id);

            if (id <= 0) return false;

            //得到上一个或下一个ID
            string currOrder = bllChannel.GetObjectString("order", "and id=" + id);
            if (!Utils.IsNumeric(currOrder))
            {
                return false;
            }
            string orderBy = orderType == "up" ? " order by [order] desc" : " order by [order] asc";
            string otherId = bllChannel.GetObjectString("id", "and [order]" + (orderType == "up" ? "<" : ">") + currOrder + orderBy);
            if (Utils.IsNumeric(otherId))
            {
                return bllChannel.SwapOrder(id, int.Parse(otherId));
            }
            return false;
        }

        /// <summary>
        /// Unknown model ids get a fixed fallback name instead of throwing.
        /// </summary>
        protected string GetSysModelName(string sysModelIdKey)
        {
            string result = "";
            if (sysModelList.TryGetValue(sysModelIdKey, out result))
            {
                return result;
            }
            return "未知模型";
        }

        #region 绑定repeater
        protected void rptMenuList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows get icons; header, footer and separator items are skipped.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litFirst = (Literal)e.Item.FindControl("litFirst");
                Label labName = (Label)e.Item.FindControl("labName");
                
                string spanString = "<span style=\" width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                string otShowString = "<img src=../images/openfolder.gif align=absmiddle />";
                string otHiddenString = "<img src=../images/folder.gif align=absmiddle />";
                string trShowString = "<img src=../images/t.gif align=absmiddle />";
                string itemString = "<img src=../images/file.gif align=absmiddle />";
                string otCollectString = "<img src=../images/fopenfolder.gif align=absmiddle />";
                DataRowView drv = (DataRowView)e.Item.DataItem;
                // no_list_len is the row's depth, and 1 means top level. Top-level rows are bolded
                // and get an open-folder icon, or a different icon when is_single is "1".
                int path_len = Convert.ToInt32(drv["no_list_len"].ToString());
                if (path_len == 1)
                {
                    labName.Font.Bold = true;
                    if (drv["is_single"].ToString() == "1")
                    {
                        litFirst.Text = otCollectString;
                    }
                    else
                    {
                        litFirst.Text = otShowString;
                    }

                }
                else
                {
                    if (drv["is_single"].ToString() == "1")
                    {
                        // Deeper rows are indented 20 px per level, so depth 3 gives a 60 px
                        // right-aligned span. It holds the branch image followed by the file icon
                        // for single rows or a closed folder otherwise.
                        litFirst.Text = string.Format(spanString, path_len * 20,trShowString,itemString);
                    }
                    else
                    {
                        litFirst.Text = string.Format(spanString, path_len * 20, trShowString, otHiddenString);
                    }
                }
            }
        }
        #endregion

        protected void rptMenuList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            CheckReadOnly();
            // The hidden field carries the channel id. int.Parse throws if it is empty.
            HiddenField hidId = (HiddenField)e.Item.FindControl("hidId");
            switch (e.CommandName.ToLower())
            {
                case "btndelete":
                    // The list is rebound only when the delete succeeds.
                    if (bllChannel.Delete(int.Parse(hidId.Value)))
                    {
                        BindData();
                    }
                    else
                    {
                        ShowMessager("删除操作失败!", Type_Message.Error);
                    }
                    break;
            }
        }
    }
}
