/*
 * Admin page for one order, chosen by the id query value. It shows the buyer, the goods lines, the
 * order times, and the payment and delivery services, and lets the operator move the order to its
 * next state. BindData runs only on the first request. It fills the controls, disables every
 * editable box and action button, and then re-enables only those the order's state allows.
 * Page_Load parses infoId on every request, postbacks included, so each button handler works from
 * infoId through a new Order or Balance object. Each handler reports its outcome with
 * ShowMessager.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.Web
{
    public partial class Pre_OrderEdit : AdminPager
    {
        /// <summary>
        /// Set from the shop info only on a first, non-postback load when the shop is installed;
        /// otherwise it stays 0.
        /// </summary>
        protected int indexChannelId = 0;
        /// <summary>
        /// TryParse leaves 0 when id is missing or not an integer.
        /// </summary>
        protected int infoId = 0;
        /// <summary>
        /// Page instances are created per request, so each handler builds its own Order before
        /// using this field.
        /// </summary>
        private Order curOrder = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before the postback check, so the permission test also covers every button
            // click.
            CheckPower();
            int.TryParse(Request["id"],out infoId);

            // Postbacks skip rebinding, so the text boxes keep the values the operator typed
            // through view state, and the handlers read those values.
            if (IsPostBack)
            {
                return;
            }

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

        private void BindData()
        {
            curOrder = new Order();
            OrderInfo orderModel = curOrder.GetOrderInfo(infoId);
            if (orderModel != null)
            {
                // If the user row is missing, the buyer fields stay blank but the rest of the
                // order is still shown.
                System.Data.DataRow userRow = new QuareNor.Cms.BLL.IUser().GetDataRow(orderModel.user_id.ToString());
                if (userRow != null)
                {
                    // Column names come from UserConfig.GetFieldName, not fixed strings.
                    litUID.Text = userRow[UserConfig.GetFieldName("username")].ToString();
                    litId.Text = userRow[UserConfig.GetFieldName("id")].ToString();
                    litMoney.Text = userRow[UserConfig.GetFieldName("money")].ToString();
                    litCreatetime.Text = userRow[UserConfig.GetFieldName("create_time")].ToString();
                }
                
                litContact.Text = orderModel.contact;//联系人
                litAddress.Text = orderModel.address;//地址
                litMobileTel.Text = orderModel.mobile + "/" + orderModel.tel;//手机
                litRemark.Text = orderModel.remark;//备注

                // "*" becomes "a.*" in OrderGoods.GetList, so each goods line also carries the
                // article's images, title, subtitle and stock count.
                DataTable orderGoodsTable = OrderGoods.GetList("*", "and order_no=" + SqlHelper.FieldFilter(orderModel.no));
                //绑定Table
                rptGoods.DataSource = orderGoodsTable.DefaultView;
                rptGoods.DataBind();

                //绑定订单号，购货时间，付款时间
                litOrderNo.Text = orderModel.no;
                litOrderTime.Text = orderModel.create_time.ToString();
                litOrderParforTime.Text = orderModel.payfor_time.ToString();
                litOrderSendTime.Text = orderModel.send_time.ToString();
                litOrderConfirmTime.Text = orderModel.confirm_time.ToString();
                // A payonline_id of 0 or less is shown as balance payment. A positive id whose
                // name lookup returns "" is shown as unknown payment.
                if (orderModel.payonline_id > 0)
                {
                    string paymentName = QuareNor.App.Payment.BLL.Payonline.GetName(orderModel.payonline_id);
                    litOrderPayService.Text = paymentName!="" ? paymentName : "未知支付";
                }
                else
                { 
                    litOrderPayService.Text="余额支付";
                }
                // A delivery_id of 0 or less means no delivery is needed. This value also decides,
                // in the state switch below, whether a paid order goes to shipping or straight to
                // finish.
                if (orderModel.delivery_id > 0)
                {
                    string deliveryName = Delivery.GetName(orderModel.delivery_id);
                    litOrderDelService.Text = deliveryName!="" ? deliveryName : "未知配送";
                }
                else
                {
                    litOrderDelService.Text = "无需配送";
                }
                txtFareText.Text = orderModel.fare_text;
                txtOrderFare.Text = orderModel.money_fare.ToString();
                txtOrderMoney.Text = orderModel.money.ToString();
                txtOrderExitMoney.Text = orderModel.money_exit.ToString();
                txtDelName.Text = orderModel.delivery_name;
                txtDelNo.Text = orderModel.delivery_no;
                
                // Everything is locked and given the "dbt" style first, so the switch below only
                // has to unlock and restyle ("bt") what the current state permits.
                txtFareText.Enabled = false;
                txtOrderFare.Enabled = false;
                txtOrderMoney.Enabled = false;
                txtOrderExitMoney.Enabled = false;
                txtDelName.Enabled = false;
                txtDelNo.Enabled = false;

                btnReceipt.Enabled = false;
                btnRefund.Enabled = false;//退款
                btnSend.Enabled = false;
                btnReturn.Enabled = false;//退款
                btnOk.Enabled = false;
                btnDisabled.Enabled = false;
                
                btnReceipt.CssClass = "dbt";
                btnRefund.CssClass = "dbt";
                btnSend.CssClass = "dbt";
                btnReturn.CssClass = "dbt";
                btnOk.CssClass = "dbt";
                btnDisabled.CssClass = "dbt";

                switch (orderModel.state)
                {
                    // Unpaid: the fare, fare note and amount stay editable so they can be adjusted
                    // before collecting.
                    case 0:
                        litOrderState.Text = "未付款";
                        txtFareText.Enabled = true;
                        txtOrderFare.Enabled = true;
                        txtOrderMoney.Enabled = true;
                        btnReceipt.Enabled = true;
                        btnReceipt.CssClass = "bt";
                        break;
                    case 1:
                        litOrderState.Text = "已付款";
                        // Paid with a delivery service, for example delivery_id 3: the delivery
                        // name, number and send button open. With delivery_id 0, only the finish
                        // button opens.
                        if (orderModel.delivery_id > 0)
                        {
                            txtDelName.Enabled = true;
                            txtDelNo.Enabled = true;
                            btnSend.Enabled = true;
                            btnSend.CssClass = "bt";
                        }
                        else
                        {
                            btnOk.Enabled = true;
                            btnOk.CssClass = "bt";
                        }
                        break;
                    case 2:
                        litOrderState.Text = "已发货";
                        btnOk.Enabled = true;
                        btnOk.CssClass = "bt";
                        break;
                    case 3:
                        litOrderState.Text = "已完成";
                        break;
                    // Refund pending: the refund amount becomes editable, and both refund and void
                    // are offered.
                    case 4:
                        litOrderState.Text = "退款中";
                        txtOrderExitMoney.Enabled = true;
                        btnDisabled.Enabled = true;
                        btnDisabled.CssClass = "bt";
                        btnRefund.Enabled = true;
                        btnRefund.CssClass = "bt";
                        break;
                    case 5:
                        litOrderState.Text = "已作废";
                        break;
                    // Any state outside 0 to 5.
                    default:
                        litOrderState.Text = "未知错误";
                        break;
                }
            }

        }
        protected void btnReceipt_Click(object sender, EventArgs e)
        {
            curOrder = new Order();
            OrderInfo orderModel = curOrder.GetOrderInfo(infoId);
            if (orderModel == null)
            {
                ShowMessager("收款错误，订单不存在！", Type_Message.Error);
                return;
            }
            // Rechecks the stored state on the server, so a page rendered earlier cannot collect
            // an order whose state has already moved past 0.
            if (orderModel.state != 0)
            {
                ShowMessager("收款错误，订单已付款或已退款！", Type_Message.Error);
                return;
            }
            System.Data.DataRow userRow = new QuareNor.Cms.BLL.IUser().GetDataRow(orderModel.user_id.ToString());
            if (userRow == null)
            {
                ShowMessager("收款错误，用户不存在！", Type_Message.Error);
                return;
            }

            // double.Parse throws on a blank or non-numeric amount.
            double orderMoney = double.Parse(txtOrderMoney.Text.Trim());

            double fareMoney = 0;
            // A blank or invalid fare becomes 0.
            double.TryParse(txtOrderFare.Text, out fareMoney);
            // The fare difference is applied to the amount and saved. For example, with a stored
            // fare of 10, a typed fare of 6 and a typed amount of 100, orderMoney becomes 96 and
            // ModifyFare gets 4 and false. With a typed fare of 15, it becomes 105 and ModifyFare
            // gets 5 and true.
            if (orderModel.money_fare > fareMoney)
            {
                orderMoney = orderMoney - (orderModel.money_fare - fareMoney);

                curOrder.ModifyFare(infoId, orderModel.money_fare - fareMoney, false, txtFareText.Text.Trim());
            }
            else if (orderModel.money_fare < fareMoney)
            {
                orderMoney = orderMoney + (fareMoney - orderModel.money_fare);

                curOrder.ModifyFare(infoId, fareMoney - orderModel.money_fare, true, txtFareText.Text.Trim());
            }
            else
            {
                // An unchanged fare only saves the fare note.
                curOrder.ModifyFareText(infoId, txtFareText.Text.Trim());
            }
            double uMoney = double.Parse(userRow[UserConfig.GetFieldName("money")].ToString());
            // When the balance is below orderMoney, no payment happens and no message is shown,
            // although the fare change above has already been written.
            if (uMoney >= orderMoney)
            {
                string err;
                // The administrator's id is passed as the operator, together with the order number
                // and the final amount.
                Boolean suc = new Balance().PayForMoney(adminer.id, orderModel.no, orderMoney, out err);
                if (suc)
                {
                    ShowMessager("收款成功！", Type_Message.Ok);
                }
                else
                {
                    ShowMessager("收款错误，"+err, Type_Message.Error);
                }
            }
        }
        protected void btnRefund_Click(object sender, EventArgs e)
        {
            curOrder = new Order();
            string orderNo = curOrder.GetOrderNo(infoId);
            // GetOrderNo returns an empty string for an id that has no order.
            if (orderNo == "")
            {
                ShowMessager("退款错误，订单不存在", Type_Message.Error);
                return;
            }
            string err;
            // The refund amount comes from the refund box; double.Parse throws if it is blank.
            double refundMoney = double.Parse(txtOrderExitMoney.Text.Trim());

            Boolean suc = new Balance().RefundForMoney(adminer.id,orderNo, refundMoney, out err);
            if (suc)
            {
                ShowMessager("退款成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("退款错误，" + err, Type_Message.Error);
            }
        }
        protected void btnSend_Click(object sender, EventArgs e)
        {
            curOrder = new Order();
            string err;
            // The delivery name and number are passed untrimmed; SendGoods fills err when it
            // fails.
            Boolean suc = curOrder.SendGoods(infoId,txtDelName.Text,txtDelNo.Text,out err);
            if (suc)
            {
                ShowMessager("发货成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("发货失败，" + err, Type_Message.Error);
            }
        }
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            // Shares the refund handler, so both buttons behave the same way.
            btnRefund_Click(sender, e);
        }
        protected void btnOk_Click(object sender, EventArgs e)
        {
            curOrder = new Order();
            string err = "";
            Boolean suc = curOrder.Finished(infoId,out err);
            if (suc)
            {
                ShowMessager("订单已完成！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("订单设置失败，" + err, Type_Message.Error);
            }
        }
        protected void btnDisabled_Click(object sender, EventArgs e)
        {
            curOrder = new Order();
            string err = "";
            Boolean suc = curOrder.Disabled(infoId, out err);
            if (suc)
            {
                ShowMessager("订单已作废！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("订单设置失败，" + err, Type_Message.Error);
            }
        }
    }
}
