/*
 * Printable order sheet for admins. After the power check it reads the order id and, when that id
 * is positive, loads the order and copies its recipient, money and service details into protected
 * string fields. It also binds the order's goods rows and sums their money into a goods total.
 * Payment and delivery ids of 0 or less get fixed labels, and names not found get fallback labels.
 * The numeric state becomes a text label. With no IsPostBack check, it binds on postbacks too.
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
using QuareNor.Cms.Utility;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.App.Shop;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Shop.Model;
using QuareNor.App.Payment.BLL;

namespace QuareNor.App.Shop.Web
{
    public partial class Pre_OrderPrint : AdminPager
    {
        private Order curOrder = null;
        private int infoId = 0;
        private int channelId = 0;
        protected string adminName = "";
        protected string payService = "";
        protected string delService = "";
        protected string orderState = "";
        protected string orderNoString = "";
        protected string orderTitle = "";
        protected string realname = "";
        protected string contact = "";
        protected string address = "";
        protected string mobile = "";
        protected string remark = "";
        protected string tel = "";
        protected string fare_text = "";
        protected string money_fare = "";
        protected string money_goods = "";
        protected string money = "";
        /// <summary>
        /// Stays at DateTime.MinValue unless an order is found.
        /// </summary>
        protected DateTime create_time;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (ShopConfig.assSetuped)
            {
                // The Request indexer looks in the query string, form, cookies and server
                // variables, so id and cid may come from any of them. Non-numeric values leave 0,
                // which is refused below.
                int.TryParse(Request["id"], out infoId);
                int.TryParse(Request["cid"], out channelId);
                if (infoId > 0)
                {
                    BindData();
                }
                else
                {
                    ShowMessager("请从正确的网址操作！", Type_Message.Error);
                }
            }
            else
            {
                ShowMessager("您未安装商城系统，请先安装后再使用！", Type_Message.Error);
            }
        }

        private void BindData()
        {
            curOrder = new Order();
            OrderInfo _curOrderInfo = curOrder.GetOrderInfo(infoId);

            // A missing order leaves every field at its empty default, with no message.
            if (_curOrderInfo != null)
            {
                adminName = adminer.username;
                orderTitle = ShopConfig.GetShopInfo().order_title;

                #region 绑定收货人信息
                realname = _curOrderInfo.realname;
                contact = _curOrderInfo.contact;
                address = _curOrderInfo.address;
                mobile = _curOrderInfo.mobile;
                remark = _curOrderInfo.remark;
                tel = _curOrderInfo.tel;
                #endregion

                #region 绑定金额统计
                // A blank fee label is shown as 手续费.
                fare_text = (_curOrderInfo.fare_text.Trim() == "" ? "手续费" : _curOrderInfo.fare_text);
                money_fare = _curOrderInfo.money_fare.ToString();
                money = _curOrderInfo.money.ToString();

                #region 绑定商品列表
                // The order number passes through the field filter before it is put into the
                // condition.
                DataTable dtOrderGoods = OrderGoods.GetList("*", "and order_no=" + SqlHelper.FieldFilter(_curOrderInfo.no));
                rptGoods.DataSource = dtOrderGoods.DefaultView;
                rptGoods.DataBind();
                #endregion

                double _Total_money = 0;
                // The goods total is summed from the rows, separately from the order's stored
                // money: rows of 12.5 and 30 give 42.5.
                foreach (DataRow dr in dtOrderGoods.Rows)
                {
                    double _goods_money = double.Parse(dr["money"].ToString());
                    _Total_money = _Total_money + _goods_money;
                }
                //总金额
                money_goods = _Total_money.ToString();
                #endregion

                #region 绑定其他信息
                orderNoString = _curOrderInfo.no;
                create_time = _curOrderInfo.create_time;

                string _name;
                #region 绑定支付方式
                // A payonline id of 0 or less is labelled as a balance payment. A positive id with
                // no name found shows 未知支付.
                if (_curOrderInfo.payonline_id > 0)
                {
                    _name = Payonline.GetName(_curOrderInfo.payonline_id);
                    payService = (_name == "" ? "未知支付" : _name);
                }
                else
                {
                    payService = "余额支付";
                }
                #endregion

                #region 绑定配送方式
                // A delivery id of 0 or less is labelled as needing no delivery. A positive id
                // with no name found shows 未知配送.
                if (_curOrderInfo.delivery_id > 0)
                {
                    _name = Delivery.GetName(_curOrderInfo.delivery_id);
                    delService = (_name == "" ? "未知配送" : _name);
                }
                else
                {
                    delService = "无需配送";
                }
                #endregion

                bool _flagPay = (_curOrderInfo.money > 0 ? true : false);
                #region 绑定订单状态
                // States 0 to 5 map to unpaid, paid, shipped, completed, refunding and void. Any
                // other value shows 未知错误.
                switch (_curOrderInfo.state)
                {
                    case 0:
                        orderState = "未付款";
                        break;
                    case 1:
                        orderState = "已付款";
                        break;
                    case 2:
                        orderState = "已发货";
                        break;
                    case 3:
                        orderState = "已完成";
                        break;
                    case 4:
                        orderState = "退款中";
                        break;
                    case 5:
                        orderState = "已作废";
                        break;
                    default:
                        orderState = "未知错误";
                        break;
                }
                #endregion
                #endregion
            }
        }
    }
}
