/*
 * Admin page that checks permission and then, on first load, lists all flow records page by page
 * along with the configured payment methods. Both lists are bound only when the payment plugin is
 * installed; otherwise a message is shown.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.App.Payment.BLL;

namespace QuareNor.App.Payment.Web
{
    public partial class Pre_Flow : AdminPager
    {
        private int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                if (PayConfig.assSetuped)
                {
                    Repeater_admin_bind();
                    Repeater_payment.DataSource = new Payonline().GetList("");
                    Repeater_payment.DataBind();
                }
                else
                {
                    ShowMessager("您未安装支付插件，请先安装后再使用！");
                }
            }
        }

        #region Repeater 数据绑定
        void Repeater_admin_bind()
        {
            int page = 0;
            // If TryParse fails, page keeps the value 0, so a missing or bad "page" parameter
            // shows the first page.
            int.TryParse(Request["page"], out page);
            int count = 0;
            // Passing -1 for both the user and the type removes both filters, and "id desc" lists
            // the newest ids first.
            DataTable dt = new Flow().GetUDataList(pageSize, page, -1, -1, "id desc", out count);
            // The pager links use "?page={0}", the same parameter that is read above.
            litPager.Text = Common.Pager.Pagination(count, pageSize, page, "?page={0}", "", true, true);
            Repeater_admin.DataSource = dt.DefaultView;
            Repeater_admin.DataBind();
        }
        #endregion
    }
}
