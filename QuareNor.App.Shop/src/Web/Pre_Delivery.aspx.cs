/*
 * Admin list of every delivery method, enabled or not. After the power check, the first request
 * binds the full list to the repeater when the shop is installed. Otherwise it shows an install
 * message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.App.Shop;
using QuareNor.App.Shop.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.App.Shop.Web
{
    ///<summary>
    /// 管理配送方式
    ///</summary>
    public partial class Pre_Delivery : AdminPager
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                if (ShopConfig.assSetuped)
                {
                    Repeater_admin_bind();
                }
                else
                {
                    ShowMessager("您未安装商城系统，请先安装后再使用！", Type_Message.Error);
                }
            }
        }

        private void Repeater_admin_bind()
        {
            Delivery bll = new Delivery();
            // An empty filter returns all rows, while the confirmation page asks only for enabled
            // ones.
            DataTable dt = bll.GetList("");
            Repeater_admin.DataSource = dt.DefaultView;
            Repeater_admin.DataBind();
        }
    }
}
