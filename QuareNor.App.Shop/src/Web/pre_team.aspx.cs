/*
 * Code-behind for a goods page that only serves goods whose ext_goods_type is 1. On first load it
 * checks that the shop is open and loads the article by the id query value. Other goods types are
 * redirected to the regular goods page. It then copies every column of the row into page data and
 * binds a list of recommended goods. A postback gets an error page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Shop.Model;
using QuareNor.App.Payment.BLL;
using QuareNor.App.UCenter.BLL;
using QuareNor.App.UCenter.Model;

namespace QuareNor.App.Shop.Web
{
    public class Pre_Team : BasePager
    {
        protected Repeater rptNewList;
        ShopInfo shopModel = null;
        protected string webIndex = "/";
        protected bool showPrice = false;
        protected bool showKefu = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //判断插件状态
                shopModel = ShopConfig.GetShopInfo();
                if (shopModel != null && shopModel.state == 0)
                {
                    PageHelper.ShowError(this.Context, "商城已关闭 :)", "商城已关闭，", ShopConfig.indexPath + "/" + shopModel.index_file);
                    return;
                }

                webIndex = ShopConfig.indexPath;
                // With goods_price_show_type 1, prices are shown only to logged-in visitors; any
                // other value shows them to everyone.
                showPrice = shopModel.goods_price_show_type == 1 ? (IsLogined() ? true : false) : true;
                showKefu = shopModel.kefu_show_type == 1 ? true : false;

                Article bll = new Article();
                int id = 0;
                // A missing or non-numeric id leaves 0, which is passed to the lookup unchanged.
                int.TryParse(Request.QueryString["id"], out id);
                DataRow drL = bll.GetDataRow(shopModel.sys_model_id, id);
                if (drL == null)
                {
                    PageHelper.ShowError(this.Context, "该商品不存在 :)", "该商品不存在，", ShopConfig.indexPath + "/" + shopModel.index_file);
                    return;
                }
                // Any other ext_goods_type is sent to the regular page; for example, id 12 goes to
                // ./goods-12.aspx.
                if (drL["ext_goods_type"].ToString() != "1")
                {
                    Response.Redirect("./goods-" + id + ".aspx");
                    return;
                }
                // Each column becomes a page data entry under its own name, so every field of the
                // row is available to the page.
                foreach (DataColumn dc in drL.Table.Columns)
                {
                    AssignData(dc.ColumnName, drL[dc.ColumnName]);
                }

                //本站最新商品
                DataTable dtB = bll.GetList(shopModel.sys_model_id, shopModel.wel_size, "and ext_goods_type=0 and commend=1 order by id desc");
                // Limited to wel_size rows with ext_goods_type 0 and commend=1, newest id first.
                rptNewList.DataSource = dtB.DefaultView;
                rptNewList.DataBind();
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
