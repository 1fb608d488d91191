/*
 * Admin form for the shop settings. After the power check, the first request fills the controls
 * from the stored ShopInfo, including a model drop-down built from every system model with the
 * current one preselected. If the shop is not installed, only a message is shown. Saving validates
 * the coupon threshold and the two coupon dates, reloads ShopInfo, overwrites each edited field
 * from the controls and stores it back, then reports success or failure.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Common;
using QuareNor.App.Shop;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.App.Shop.Web
{
    /// <summary>
    /// 商城配置
    /// </summary>
    public partial class Pre_Config : AdminPager
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, before anything is bound or saved.
            CheckPower();

            if (!IsPostBack)
            {
                if (ShopConfig.assSetuped)
                {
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
            QuareNor.App.Shop.Model.ShopInfo shopModel = ShopConfig.GetShopInfo();
            #region 绑定模型
            var bllSysModel = new SysModel();
            // An empty filter lists all system models, so every model appears as a choice.
            var dtSysModel = bllSysModel.GetList("");
            foreach (DataRow row in dtSysModel.Rows)
            {
                string _name = row["name"].ToString();
                string _val = row["id"].ToString();

                var item = new ListItem(_name, _val);
                // Ids are compared as strings, so the stored model id is turned into text to match
                // the row's id value.
                if (shopModel.sys_model_id.ToString() == _val)
                {
                    item.Selected = true;
                }
                ddlSysModel.Items.Add(item);
            }
            #endregion
            txtOrderTitle.Text = shopModel.order_title;
            txtIndex_channel_id.Text = shopModel.index_channel_id.ToString();
            txtIndex_file.Text = shopModel.index_file;
            // Radio lists are selected by the text form of the stored integers, so each stored
            // value needs a matching item value in the markup.
            rblState.SelectedValue = shopModel.state.ToString();
            txtWel_size.Text = shopModel.wel_size.ToString();
            txtIndex_size.Text = shopModel.index_size.ToString();
            txtRefund_expired_days.Text = shopModel.refund_expired_days.ToString();
            txtGoodsEmailTmpId.Text = shopModel.goods_email_tmp_id.ToString();
            txtCouponMastMoney.Text = shopModel.coupon_mast_money.ToString();
            txtCouponMoney.Text = shopModel.coupon_money.ToString();
            // Dates are shown as yyyy-MM-dd. The onclick attribute calls a client-side Calendar
            // function with the text box id.
            txtCouponStartTime.Text = shopModel.coupon_start_time.ToString("yyyy-MM-dd");
            txtCouponStartTime.Attributes.Add("onclick", "return Calendar('txtCouponStartTime')");
            txtCouponEndTime.Text = shopModel.coupon_end_time.ToString("yyyy-MM-dd");
            txtCouponEndTime.Attributes.Add("onclick", "return Calendar('txtCouponEndTime')");
            txtCouponMastIntegral.Text = shopModel.coupon_mast_integral.ToString();
            rblIntegralType.SelectedValue = shopModel.integral_type.ToString();
            rblGoodsPriceShowType.SelectedValue = shopModel.goods_price_show_type.ToString();
            rblKefuShowType.SelectedValue = shopModel.kefu_show_type.ToString();
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            #region 验证
            // The coupon threshold is read as a double, the type it is saved as below; a value
            // that is not a number is rejected with a message.
            double _opt;
            if (!double.TryParse(txtCouponMastMoney.Text.Trim(), out _opt))
            {
                ShowMessager("商城设置失败，优惠券需要金额格式不对！", Type_Message.Error);
                return;
            }
            // A positive threshold requires the face value not to exceed it: threshold 100 with
            // face value 120 is refused, while 80 passes. A threshold of 0 skips this comparison.
            if (_opt > 0)
            {
                if (int.Parse(txtCouponMoney.Text.Trim()) > _opt)
                {
                    ShowMessager("商城设置失败，优惠券面值不能大于需要金额！", Type_Message.Error);
                    return;
                }
            }
            // A negative threshold is refused.
            if (_opt < 0)
            {
                ShowMessager("商城设置失败，优惠券需要金额不能大于0！", Type_Message.Error);
                return;
            }

            // Both dates must pass the date-string check before DateTime.Parse runs on them below.
            if (!Utils.IsDateString(txtCouponStartTime.Text.Trim()))
            {
                ShowMessager("商城设置失败，优惠券开始日期格式不对！", Type_Message.Error);
                return;
            }
            if (!Utils.IsDateString(txtCouponEndTime.Text.Trim()))
            {
                ShowMessager("商城设置失败，优惠券结束日期格式不对！", Type_Message.Error);
                return;
            }
            #endregion

            // The current settings are reloaded and modified rather than built fresh, so any field
            // this form does not edit keeps its stored value.
            QuareNor.App.Shop.Model.ShopInfo shopModel = ShopConfig.GetShopInfo();
            shopModel.order_title = txtOrderTitle.Text.Trim();
            // These numeric fields are not validated above, so non-numeric text makes int.Parse
            // throw.
            shopModel.index_channel_id = int.Parse(txtIndex_channel_id.Text.Trim());
            shopModel.sys_model_id = int.Parse(ddlSysModel.SelectedValue);
            shopModel.index_file = txtIndex_file.Text.Trim();
            shopModel.state = int.Parse(rblState.SelectedValue.Trim());
            shopModel.wel_size = int.Parse(txtWel_size.Text.Trim());
            shopModel.index_size = int.Parse(txtIndex_size.Text.Trim());
            shopModel.refund_expired_days = int.Parse(txtRefund_expired_days.Text.Trim());
            shopModel.goods_email_tmp_id = int.Parse(txtGoodsEmailTmpId.Text.Trim());
            shopModel.coupon_mast_money = double.Parse(txtCouponMastMoney.Text.Trim());
            shopModel.coupon_money = double.Parse(txtCouponMoney.Text.Trim());
            shopModel.coupon_start_time = DateTime.Parse(txtCouponStartTime.Text.Trim());
            shopModel.coupon_end_time = DateTime.Parse(txtCouponEndTime.Text.Trim());
            shopModel.coupon_mast_integral = int.Parse(txtCouponMastIntegral.Text.Trim());
            shopModel.integral_type = int.Parse(rblIntegralType.SelectedValue.Trim());
            shopModel.goods_price_show_type = int.Parse(rblGoodsPriceShowType.SelectedValue.Trim());
            shopModel.kefu_show_type = int.Parse(rblKefuShowType.SelectedValue.Trim());

            // The result of SetShopInfo alone decides which message is shown.
            if (ShopConfig.SetShopInfo(shopModel))
            {
                ShowMessager("商城设置成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("商城设置失败！", Type_Message.Error);
            }
        }
    }
}
