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
using QuareNor.Cms.Utility;

namespace QuareNor.App.UCenter.Web
{
    ///<summary>
    /// 我的订单
    ///</summary>
    public partial class Uc_Order_Admin : BasePager
    {
        protected int channelId = 0;

        private int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (this.IsLogined())
                {
                    int.TryParse(Request["cid"], out channelId);
                    rptList_bind();
                }
                else
                {
                    Response.Redirect(UcConfig.indexPath + "/login.aspx");
                    return;
                }
            }
            AssignData("copyright", DataHelper.CreateCopyright("SHOP", "3.8"));
        }

        private void rptList_bind()
        {
            int _page = 0;
            // A missing or non-numeric page parameter leaves _page at 0, and that value goes
            // unchanged to both the query and the pager.
            int.TryParse(Request["page"], out _page);

            QuareNor.App.Shop.Model.ShopInfo shopModel = ShopConfig.GetShopInfo();
            // A null shop config skips this check and the listing still runs. State 0 means
            // closed, and Response.End stops the request here.
            if (shopModel != null && shopModel.state == 0)
            {
                Response.Write("已禁用商品模型！");
                Response.End();
            }
            int _user_id = Cms.BLL.IUser.GetOnlineUserId(GetUserName());
            // An id of 0 means the logged-in name matched no user, so the request is ended before
            // any orders are queried.
            if (_user_id == 0)
            {
                Response.Write("您的账号不存在或已删除！");
                Response.End();
            }
            Order bllOrder = new Order();
            int totalCount = 0;
            // The filter keeps only this user's orders, 15 rows per page. totalCount receives the
            // number of all matching orders, which the pager needs.
            DataTable dt = bllOrder.GetList(pageSize, _page, "and user_id=" + _user_id, out totalCount);
            string pageHtml;
            // With no rows the pager is left empty rather than built for zero pages.
            if (dt.Rows.Count == 0)
            {
                pageHtml = "";
            }
            else
            {
                // Pager links follow ./admin.aspx?page={0}, so the chosen page number comes back
                // through the same page parameter read above.
                pageHtml = Common.Pager.Pagination(totalCount, pageSize, _page, "./admin.aspx?page={0}",
                    "<a class=\"page-start\" href=\"{0}\">首页</a>",
                    "<a class=\"page-prev\" href=\"{0}\">上一页</a>",
                    "<a class=\"page-next\" href=\"{0}\">下一页</a>",
                    "<a class=\"page-end\" href=\"{0}\">末页</a>",
                    "<span class=\"page-cur\">{0}</span>",
                    "<a class=\"page-item\" href=\"{0}\">{1}</a>",
                    "<span class=\"page-break\">{0}</span>",
                    "<span class=\"page-break\" title=\"已经是第一页了\">首页</span><span  class=\"page-break\" title=\"已经是第一页了\">上一页</span>",
                    "<span class=\"page-break\" title=\"已经是最后一页了\">下一页</span><span  class=\"page-break\" title=\"已经是最后一页了\">末页</span>",
                    true, true);
            }
            rptList.DataSource = dt.DefaultView;
            rptList.DataBind();
            litPager.Text = pageHtml;
        }
    }
}
