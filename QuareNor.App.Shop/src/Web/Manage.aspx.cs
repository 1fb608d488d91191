/*
 * Checks admin power, then on first load reads the shop's index channel id and fills the protected
 * order counts for the page markup. When the shop isn't installed it shows an error instead.
 * Postbacks skip loading, so the counts stay zero.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Custom;

namespace QuareNor.App.Shop.Web
{
    public partial class Manage : Cms.Page.AdminPager
    {
        protected int notPayCount = 0;  //未付款
        protected int yetPayCount = 0;  //已付款
        protected int refundApplyforCount = 0;  //退款申请
        protected int returnedApplyforCount = 0;

        protected int indexChannelId = 0;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            if (!this.IsPostBack)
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

        /// <summary>
        /// 获取数据
        /// </summary>
        private void BindData()
        {
            BLL.Order dataBll = new BLL.Order();

            //有的状态的订单数
            notPayCount = dataBll.GetCount(0, -1, -1, -1, -1);
            // Each filter is an SQL fragment that starts with "and" and embeds the enum's integer
            // value.
            yetPayCount = dataBll.GetCount("and [state]=" + (int)Type_OStatus.YetPay + " and delivery_id>0");
            // Refund applications are split by delivery_id: equal to zero here, and greater than
            // zero on the next line for returns.
            refundApplyforCount = dataBll.GetCount("and [state]=" + (int)Type_OStatus.ApplyforRefund + " and delivery_id=0");
            returnedApplyforCount = dataBll.GetCount("and [state]=" + (int)Type_OStatus.ApplyforRefund + " and delivery_id>0");
        }
    }
}
