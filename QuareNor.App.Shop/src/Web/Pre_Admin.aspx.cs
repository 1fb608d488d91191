/*
 * Shop admin overview page. After a permission check, it shows order counts only when the
 * administrator's model is the shop's model and the shop's linked system is set up. Otherwise it
 * shows a message. The counts are filled on the first load only and are kept in public fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.App.Shop.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.App.Shop;
using QuareNor.Cms.Page;

namespace QuareNor.App.Shop.Web
{
    public class Pre_Admin : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;

        //数量
        public int notPayCount = 0, yetPayCount = 0, refundApplyforCount = 0, returnedApplyforCount = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // CheckPower runs on every request, postbacks included, before any data is read.
            CheckPower();
            if (!IsPostBack)
            {
                // The model match is checked before the setup flag, so a non-shop model always
                // gets the model message.
                if (ShopConfig.GetShopInfo().sys_model_id == adminer.sys_model_id)//是本系统，方可继续
                {
                    if (ShopConfig.assSetuped)//安装了商城系统关联系统方可显示和添加栏目
                    {
                        BindData();
                    }
                    else
                        ShowMessager("您未安装商城系统，请先安装后再使用！", MessageType.Ok);
                }
                else
                    ShowMessager("当前模型不是商城模型！", MessageType.Ok);
            }
        }
        //绑定数据
        private void BindData()
        {
            // Refund and return applications share the ApplyforRefund state and differ only by
            // delivery_id: 0 counts as a refund and above 0 as a return. Paid orders likewise
            // count only when delivery_id is above 0.
            Order bllOrd = new Order();
            //未付款数量
            notPayCount = bllOrd.GetCount((int)Type_OStatus.NotPay, -1, -1, -1, -1);
            //已付款数量
            yetPayCount = bllOrd.GetCount("and [state]=" + (int)Type_OStatus.YetPay + " and delivery_id>0");
            //退款申请数量
            refundApplyforCount = bllOrd.GetCount("and [state]=" + (int)Type_OStatus.ApplyforRefund + " and delivery_id=0");
            //退货申请数量
            returnedApplyforCount = bllOrd.GetCount("and [state]=" + (int)Type_OStatus.ApplyforRefund + " and delivery_id>0");
        }
    }
}
