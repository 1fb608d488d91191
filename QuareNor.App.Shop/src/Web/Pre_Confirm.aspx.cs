/*
 * Order confirmation page for a signed-in member. On first load it redirects to login if needed,
 * and shows an error page when the shop is closed or the cart is empty. It then totals the cart
 * rows into item count, quantity, integral and money, and binds contact details, enabled payment
 * methods and enabled delivery methods. Any postback is answered with an error page instead.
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
using QuareNor.App.Shop;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Payment.BLL;
using QuareNor.App.UCenter;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;

namespace QuareNor.App.Shop.Web
{
    ///<summary>
    /// 确认订单
    ///</summary>
    public partial class Pre_Confirm : BasePager
    {
        private Channel bllChannel = null;

        private QuareNor.App.Shop.Model.ShopInfo shopModel = null;

        protected int sysModelId = 0;

        protected int lenChannel = 0;

        protected int goodsCount = 0;

        protected int goodsQuantity = 0;

        protected int goodsIntegral = 0;

        protected double goodsAmount = 0;

        protected double goodsSumAmount = 0;

        protected string webIndex = "/";

        protected bool okFlag = false;

        protected bool showKefu = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Response.Redirect ends the response by default, so a visitor who is not logged
                // in gets no further.
                if (!IsLogined())
                {
                    Response.Redirect(UcConfig.indexPath + "/login.aspx");
                }

                shopModel = ShopConfig.GetShopInfo();
                // State 0 means closed. The error page links back to the shop's configured home
                // file.
                if (shopModel != null && shopModel.state == 0)
                {
                    PageHelper.ShowError(this.Context, "商城已关闭 :)", "商城已关闭，", ShopConfig.indexPath + "/" + shopModel.index_file);
                    return;
                }
                else
                {
                    webIndex = ShopConfig.indexPath;
                    // Customer service is shown only when kefu_show_type is 1.
                    showKefu = (shopModel.kefu_show_type == 1 ? true : false);
                    sysModelId = shopModel.sys_model_id;
                    Cart bllCart = new Cart();
                    DataTable dtCart = bllCart.GetList(GetUserId(), "");
                    goodsCount = dtCart.Rows.Count;
                    // An empty cart stops here with a link to the shop index, so BindData only
                    // runs when there is at least one item.
                    if (goodsCount == 0)
                    {
                        PageHelper.ShowError(this.Context, "购物车中没有任何商品 :)", "购物车中没有任何商品，", ShopConfig.indexPath + "/index.aspx");
                        return;
                    }
                    else
                    {
                        foreach (DataRow dr in dtCart.Rows)
                        {
                            // Each cart row must hold numeric quantity, integral and
                            // money; a non-numeric value throws here.
                            int _quantity = int.Parse(dr["quantity"].ToString());
                            int _goods_integral = int.Parse(dr["integral"].ToString());//单件积分
                            double _money = double.Parse(dr["money"].ToString());
                            goodsQuantity += _quantity;
                            // Integral is per unit, so a row with quantity 3 and integral 5 adds
                            // 15. Money is summed as stored, without multiplying by quantity.
                            goodsIntegral += _quantity * _goods_integral;
                            goodsAmount += _money;
                        }
                        // goodsSumAmount starts equal to the goods total; nothing in this class
                        // adds fees to it.
                        goodsSumAmount = goodsAmount;

                        BindData();
                    }
                }
            }
            else
            {
                PageHelper.ShowError(this.Context, "操作错误 :)", "请从正确的地址提交数据！");
            }
        }

        private void BindData()
        {
            #region 绑定信息===========================
            // Reads eleven user fields in this order. Indexes 0–5 are the order-specific contact
            // fields and 6–10 the general profile fields.
            string[] _contact = QuareNor.Cms.BLL.IUser.GetArray("order_contact,order_address,order_zipcode,order_mobile,order_tel,order_remark,nickname,address,zipcode,mobile,tel", "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(GetUserName()));
            if (_contact != null)
            {
                // Each order contact field falls back to its profile counterpart when empty: an
                // empty order_contact shows the nickname, an empty order_address shows the
                // address, and so on. The remark has no fallback.
                AssignData("realname", (_contact[0] == "" ? _contact[6] : _contact[0]));
                AssignData("address", (_contact[1] == "" ? _contact[7] : _contact[1]));
                AssignData("zipcode", (_contact[2] == "" ? _contact[8] : _contact[2]));
                AssignData("mobile", (_contact[3] == "" ? _contact[9] : _contact[3]));
                AssignData("tel", (_contact[4] == "" ? _contact[10] : _contact[4]));
                AssignData("remark", _contact[5]);
            }
            #endregion

            #region 绑定支付方式===========================
            Payonline bllPayonline = new Payonline();
            // Only enabled payment methods are offered; deliveries below use the same filter.
            DataTable dtPayonline = bllPayonline.GetList(" and [enable]=1");
            rptPayonlines.DataSource = dtPayonline.DefaultView;
            rptPayonlines.DataBind();
            #endregion

            #region 绑定配送方式===========================
            Delivery bllDelivery = new Delivery();
            DataTable dtDelivery = bllDelivery.GetList(" and [enable]=1");
            rptDeliverys.DataSource = dtDelivery.DefaultView;
            rptDeliverys.DataBind();
            #endregion

            AssignData("copyright", DataHelper.CreateCopyright("SHOP", "3.8"));
        }

        /// <summary>
        /// Lists the channels of the shop's model. The Channel object is created on the first call
        /// and reused, but ShopInfo is read again on every call.
        /// </summary>
        public DataTable GetCategory()
        {
            if (bllChannel == null)
            {
                bllChannel = new Channel();
            }
            return bllChannel.GetList("and sys_model_id=" + ShopConfig.GetShopInfo().sys_model_id);
        }
    }
}
