/*
 * Code-behind for the shopping cart page. On first load it requires a login and shows an error
 * page when the shop is closed. It then binds the user's whole cart to the repeater and totals row
 * count, quantity, points and money into protected fields. A postback gets an error page.
 * GetCategory creates a channel reader on first use and lists the channels of the shop's system
 * model.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.App.UCenter;
using QuareNor.App.UCenter.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Shop.Model;
using QuareNor.App.Payment.BLL;
using QuareNor.App.UCenter.Model;

namespace QuareNor.App.Shop.Web
{
    public class Pre_ShoppingCart : BasePager
    {
        protected Repeater rptDtList;
        ShopInfo shopModel = null;
        protected int channelId = 0;
        protected int goodsCount = 0;
        protected int goodsQuantity = 0;
        protected int goodsIntegral = 0;
        protected double goodsAmount = 0;
        protected string webIndex = "/";
        protected bool showKefu = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (!IsLogined())
                {
                    // Response.Redirect with one argument ends the response, so the code below
                    // runs only for logged-in users.
                    Response.Redirect(UcConfig.indexPath + "/login.aspx");
                }

                //判断插件状态
                shopModel = ShopConfig.GetShopInfo();
                if (shopModel != null && shopModel.state == 0)
                {
                    // State 0 stops the page; the error links back to the shop's index file.
                    PageHelper.ShowError(this.Context, "商城已关闭 :)", "商城已关闭，", ShopConfig.indexPath + "/" + shopModel.index_file);
                    return;
                }
                // A missing or non-numeric cid leaves channelId at 0.
                int.TryParse(Request["cid"], out channelId);

                webIndex = ShopConfig.indexPath;
                showKefu = shopModel.kefu_show_type == 1 ? true : false;

                Cart bllc = new Cart();
                // An empty extra filter lists every cart row of the user.
                DataTable dt = bllc.GetList(GetUserId(),"");
                rptDtList.DataSource = dt.DefaultView;
                rptDtList.DataBind();

                // goodsCount counts cart rows, while goodsQuantity below sums their quantities.
                goodsCount = dt.Rows.Count;
                foreach (DataRow dr in dt.Rows)
                {
                    int quantity = int.Parse(dr["quantity"].ToString());
                    int integral = int.Parse(dr["integral"].ToString());
                    double money = double.Parse(dr["money"].ToString());
                    goodsQuantity += quantity;
                    // Points are multiplied by quantity, while money is summed unchanged. Example:
                    // quantity 3, integral 10 and money 45 add 3, 30 and 45.
                    goodsIntegral += quantity * integral;
                    goodsAmount += money;
                }
                AssignData("copyright", DataHelper.CreateCopyright("SHOP", "3.8"));
            }
            else
            {
                PageHelper.ShowError(this.Context, "操作错误 :)", "请从正确的地址提交数据！");
            }
        }

        private Channel bllChannel = null;
        /// <summary>
        /// 商品分类
        /// </summary>
        public DataTable GetCategory()
        {
            // Created on the first call and reused on later calls within the same page instance.
            if (bllChannel == null)
            {
                bllChannel = new QuareNor.Cms.BLL.Channel();
            }
            return bllChannel.GetList("and sys_model_id=" + ShopConfig.GetShopInfo().sys_model_id);
        }
    }
}
