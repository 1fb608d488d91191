/*
 * Admin page that lists shop orders using filters from the query string. On a first request, after
 * the power check and a check that the shop is installed, rptAdmin_bind turns the ostate, sonline,
 * delivery_id, delivery_type and orderno values into a string of " and" conditions. It then
 * fetches one page through BLL.Order.GetList and binds the pager and the repeater.
 * rptAdmin_ItemDataBound fills each row's state and action cells. The batch delete button deletes
 * the checked orders one at a time.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;
using QuareNor.Common;
using QuareNor.App.Shop.Model;
using System.Text;

namespace QuareNor.App.Shop.Web
{
    /// <summary>
    /// 订单列表
    /// </summary>
    public partial class Pre_OrderList : AdminPager
    {
        /// <summary>
        /// Rows per page, used for both the query and the pager.
        /// </summary>
        int pageSize = 15;
        /// <summary>
        /// Set by rptAdmin_bind and read back by GetBindUrl, so the bind must run first; on a
        /// postback they keep their empty defaults.
        /// </summary>
        string orderState = "";
        string orderNo = "";
        BLL.Order curOrder = new BLL.Order();

        protected int indexChannelId = 0;
        protected string sOnline = "";

        /// <summary>
        /// 页面载入
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // 检查（系统/用户）权限
            CheckPower();

            if (!IsPostBack)
            {
                //检查商品系统安装
                if (ShopConfig.assSetuped)
                {
                    //商城编号
                    indexChannelId = ShopConfig.GetShopInfo().index_channel_id;

                    //绑定列表
                    rptAdmin_bind();
                }
                else
                {
                    ShowMessager("您未安装商城系统，请先安装后再使用！", Type_Message.Error);
                }
            }
        }

        #region 数据绑定==========================
        /// <summary>
        /// 绑定列表
        /// </summary>
        private void rptAdmin_bind()
        {
            // A missing state or online value becomes "-1", meaning no filter, and a missing order
            // number becomes empty.
            orderState = Request.QueryString["ostate"] == null ? "-1" : Request.QueryString["ostate"].Trim();
            sOnline = Request.QueryString["sonline"] == null ? "-1" : Request.QueryString["sonline"].Trim();
            orderNo = Request.QueryString["orderno"] == null ? "" : Request.QueryString["orderno"].Trim();

            int checkValue;
            // Non-numeric values are reset to "-1", so only integers reach the condition text; for
            // example ostate=abc adds no state filter.
            if (!int.TryParse(orderState, out checkValue)) orderState = "-1";
            if (!int.TryParse(sOnline, out checkValue)) sOnline = "-1";

            StringBuilder sb = new StringBuilder();

            if (orderState != "-1")
            {
                // The dropdown is set to match the active state filter.
                ddlOState.SelectedValue = orderState;
                sb.Append(" and [state]=" + orderState);
            }
            if (sOnline != "-1")
            {
                sb.Append(" and [online]=" + sOnline);
            }
            string dId = Request.QueryString["delivery_id"] == null ? "-1" : Request.QueryString["delivery_id"].Trim();
            if (!int.TryParse(dId, out checkValue)) dId = "-1";
            if (dId != "-1")
            {
                string dType = Request.QueryString["delivery_type"] == null ? "" : Request.QueryString["delivery_type"].Trim();
                // delivery_type picks the comparison: "s" gives less than, "m" greater than, and
                // anything else equality. Example: delivery_id=2 with delivery_type=s adds " and
                // [delivery_id]<2".
                if (dType == "s")
                {
                    sb.Append(" and [delivery_id]<" + dId);
                }
                else if (dType == "m")
                {
                    sb.Append(" and [delivery_id]>" + dId);
                }
                else
                {
                    sb.Append(" and [delivery_id]=" + dId);
                }
            }

            if (orderNo != "")
            {
                txtOrderNo.Text = orderNo;
                // FieldFilter quotes the order number as an SQL literal.
                sb.Append(" and [no]=" + SqlHelper.FieldFilter(orderNo));
            }

            int currentPage = 0;
            // Request["page"] looks in the query string, form, cookies and server variables; a
            // missing or non-numeric value leaves currentPage at 0.
            int.TryParse(Request["page"], out currentPage);
            int allRecord = 0;
            //获取列表
            DataTable dt = curOrder.GetList(pageSize, currentPage, sb.ToString(), out allRecord);
            //绑定分页
            litPager.Text = Pager.Pagination(allRecord, pageSize, currentPage, GetBindUrl(), "", true, true);
            //绑定数据源
            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }

        /// <summary>
        /// 数据项绑定
        /// </summary>
        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data and are skipped.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)//如果是数据项
            {
                //操作交由OrderEdit.aspx编辑器

                //主要是显示状态列、操作列赋值；

                Literal liOState = (Literal)e.Item.FindControl("litOState");
                Literal liOperate = (Literal)e.Item.FindControl("litOperate");

                DataRowView rowv = (DataRowView)e.Item.DataItem;
                int id = Convert.ToInt32(rowv["id"]); //订单ID                
                int state = Convert.ToInt32(rowv["state"]); //订单状态

                // Every row gets an edit link to OrderEdit.aspx and a print call, both carrying
                // the order id.
                liOperate.Text = "<a href='OrderEdit.aspx?id=" + id + "'>编辑</a> | <a href='javascript:PrintOrder(" + id + ");'>打印</a>";
                // States 0 to 5 map to labelled, coloured text, and any other value is labelled as
                // an unknown error.
                switch (state)
                {
                    case 0: liOState.Text = "<span style='color:#8e0000;'>未付款</span>"; break;
                    case 1: liOState.Text = "<span style='color:#b1e704;'>已付款</span>"; break;
                    case 2: liOState.Text = "<span style='color:#93d409;'>已发货</span>"; break;
                    case 3: liOState.Text = "<span style='color:#4d8300;'>已完成</span>"; break;
                    case 4: liOState.Text = "<span style='color:#dd3600;'>退款中</span>"; break;
                    case 5: liOState.Text = "<span style='color:#ff0000;'>已作废</span>"; break;
                    default: liOState.Text = "<span style='color:#ff0000;'>未知错误</span>"; break;
                }
            }
        }
        #endregion

        #region 按钮操作==========================
        /// <summary>
        /// 批量删除
        /// </summary>
        protected void ibtnAlldelete_Click(object sender, EventArgs e)
        {
            //检查（系统/用户）写权限
            CheckReadOnly();

            int count = 0;
            // On postback the repeater items are rebuilt from view state, so these are the rows
            // that were shown when the button was pressed.
            for (int i = 0; i < this.rptAdmin.Items.Count; i++)
            {
                int id = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidId")).Value);
                CheckBox cb = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (cb.Checked)
                {
                    string error;
                    // Only successful deletes are counted.
                    if (curOrder.Delete(id, out error))
                    {
                        count++;
                    }
                }
            }
            // No successful delete, including the case where nothing was checked, shows the
            // failure message.
            if (count == 0)
            {
                ShowMessager("批量删除订单失败！", Type_Message.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + count + "</b>条订成功！", Type_Message.Ok);
            }
        }
        #endregion

        #region 辅助方法==========================
        /// <summary>
        /// 取得绑定URL
        /// </summary>
        private string GetBindUrl()
        {
            // The delivery_id and delivery_type filters are carried into paging links as
            // received, so later pages keep them.
            return "?ostate=" + orderState + "&sonline=" + sOnline + "&orderno=" + orderNo
                + "&delivery_id=" + HttpUtility.UrlEncode(Request.QueryString["delivery_id"])
                + "&delivery_type=" + HttpUtility.UrlEncode(Request.QueryString["delivery_type"]) + "&page={0}";
        }
        #endregion
    }
}
