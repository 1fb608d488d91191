/*
 * Admin export of orders. When the shop is installed, the first load fills the payment and
 * delivery filters with an entry for all (value -1), followed by each method. Search counts the
 * orders matching the state, payment, delivery, online and days filters, enables the two download
 * buttons only when something matched, and keeps the count in a hidden field. Each download button
 * reruns the same filters for that many rows and sends them as Excel or XML.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.App.Shop;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.Web
{
    ///<summary>
    /// 订单下载
    ///</summary>
    public partial class OrderDownLoad : AdminPager
    {
        protected int indexChannelId = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                if (ShopConfig.assSetuped)
                {
                    indexChannelId = ShopConfig.GetShopInfo().index_channel_id;
                    BindData();
                }
                else
                {
                    ShowMessager("您未安装商城系统，请先安装后再使用！", Type_Message.Error);
                }
            }
        }

        private void BindData()
        {
            #region 绑定支付方式
            Payment.BLL.Payonline bllPayonline = new Payment.BLL.Payonline();
            DataTable dtPayonline = bllPayonline.GetList("");
            // -1 is the value passed on to the order queries when 全部 is chosen.
            ddlPayonlie.Items.Add(new ListItem("全部", "-1"));
            foreach (DataRow dr in dtPayonline.Rows)
            {
                ddlPayonlie.Items.Add(new ListItem(dr["name"].ToString(), dr["id"].ToString()));
            }
            #endregion

            #region 绑定配送方式
            Delivery bllDelivery = new Delivery();
            DataTable dtDelivery = bllDelivery.GetList("");
            ddlDelivery.Items.Add(new ListItem("全部", "-1"));
            foreach (DataRow dr in dtDelivery.Rows)
            {
                ddlDelivery.Items.Add(new ListItem(dr["name"].ToString(), dr["id"].ToString()));
            }
            #endregion
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // txtDays is parsed without a check, so non-numeric text throws here and in both
            // download handlers.
            int _Count = new Order().GetCount(int.Parse(ddlOState.SelectedValue), int.Parse(ddlPayonlie.SelectedValue),
                int.Parse(ddlDelivery.SelectedValue), int.Parse(ddlOnline.SelectedValue), int.Parse(txtDays.Text.Trim()));
            if (_Count > 0)
            {
                btnDownloadExcel.Enabled = true;
                btnDownloadXml.Enabled = true;
                litMessager.Text = "共查询到" + _Count.ToString() + "条记录";
            }
            else
            {
                litMessager.Text = "";
                btnDownloadExcel.Enabled = false;
                btnDownloadXml.Enabled = false;
            }
            // The count is kept in the hidden field so a later download postback asks for exactly
            // that many rows. A count of 0 is stored too.
            hidTopCount.Value = _Count.ToString();
        }

        protected void btnDownloadExcel_Click(object sender, EventArgs e)
        {
            // The filters are read again from the controls at download time. If they change after
            // a search and no new search runs, the export uses the new filters with the old row
            // count.
            DataTable Rs = new Order().GetDownList(int.Parse(hidTopCount.Value), int.Parse(ddlOState.SelectedValue), int.Parse(ddlPayonlie.SelectedValue),
                int.Parse(ddlDelivery.SelectedValue), int.Parse(ddlOnline.SelectedValue), int.Parse(txtDays.Text.Trim()));
            HttpDocument.ExcelExport(Rs, "order.xls");
        }

        protected void btnDownloadXml_Click(object sender, EventArgs e)
        {
            DataTable Rs = new Order().GetDownList(int.Parse(hidTopCount.Value), int.Parse(ddlOState.SelectedValue), int.Parse(ddlPayonlie.SelectedValue),
                int.Parse(ddlDelivery.SelectedValue), int.Parse(ddlOnline.SelectedValue), int.Parse(txtDays.Text.Trim()));
            // Adding the table to a new DataSet sets its DataSet property, which XmlExport relies
            // on. A DataTable can belong to only one DataSet, so a table already held by one would
            // make Add throw.
            new DataSet().Tables.Add(Rs);   //XmlExport输出表所在的DataSet
            HttpDocument.XmlExport(Rs, "order.xml");
        }
    }
}
