/*
 * Product detail page. On first load it shows an error page when the shop is closed, when the id
 * matches no product in the shop's model, or when the stock count is zero. Products whose
 * ext_goods_type is 1 are redirected to team-{id}.aspx. Otherwise every column of the product row
 * becomes a template value, and a list of recommended products of type 0 is bound. Postbacks get
 * an error page.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;
using QuareNor.App.Shop.BLL;

namespace QuareNor.App.Shop.Web
{
    ///<summary>
    /// 商品详细
    ///</summary>
    public partial class Pre_Goods : BasePager
    {
        private Channel bllChannel = null;

        private QuareNor.App.Shop.Model.ShopInfo shopModel = null;

        protected string webIndex = "/";
        /// <summary>
        /// 显示价格
        /// </summary>
        protected bool showPrice = false;
        /// <summary>
        /// 显示客服
        /// </summary>
        protected bool showKefu = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                shopModel = ShopConfig.GetShopInfo();
                if (shopModel != null && shopModel.state == 0)
                {
                    PageHelper.ShowError(this.Context, "商城已关闭 :)", "商城已关闭，", ShopConfig.indexPath + "/" + shopModel.index_file);
                    return;
                }
                else
                {
                    webIndex = ShopConfig.indexPath;
                    // With show type 1, prices appear only to logged-in visitors; any other value
                    // shows them to everyone. IsLogined may sign the visitor in through the
                    // remember-me cookie as it checks.
                    showPrice = (shopModel.goods_price_show_type == 1 ? (IsLogined() ? true : false) : true);
                    showKefu = (shopModel.kefu_show_type == 1 ? true : false);

                    #region 绑定信息==========================
                    Article bll = new Article();
                    int _id = 0;
                    // A missing or non-numeric id leaves 0, and that value reaches the lookup.
                    int.TryParse(Request.QueryString["id"], out _id);

                    DataRow dr = bll.GetDataRow(shopModel.sys_model_id, _id);
                    if (dr == null)
                    {
                        PageHelper.ShowError(this.Context, "该商品不存在 :)", "该商品不存在，", ShopConfig.indexPath + "/" + shopModel.index_file);
                        return;
                    }
                    int _ext_goods_count = 0;
                    // A blank or non-numeric stock value also parses to 0 and is treated as out of
                    // stock.
                    int.TryParse(dr["ext_goods_count"].ToString(), out _ext_goods_count);
                    if (_ext_goods_count == 0)
                    {
                        PageHelper.ShowError(this.Context, "该商品已经没货了 :)", "该商品已经没货了，", ShopConfig.indexPath + "/index.aspx");
                        return;
                    }
                    if (dr["ext_goods_type"].ToString() == "1")
                    {
                        // Redirect ends the response, so the binding below does not run for these
                        // products.
                        Response.Redirect("./team-" + _id + ".aspx");
                    }
                    foreach (DataColumn column in dr.Table.Columns)
                    {
                        // Column names become template keys, so renaming a column changes the key
                        // a template must use.
                        AssignData(column.ColumnName, dr[column.ColumnName]);
                    }
                    // wel_size limits how many rows are returned. The filter keeps recommended
                    // items of type 0, newest id first.
                    DataTable newList = bll.GetList(shopModel.sys_model_id, shopModel.wel_size, "and ext_goods_type=0 and commend=1 order by id desc");
                    rptNewList.DataSource = newList.DefaultView;
                    rptNewList.DataBind();
                    AssignData("copyright", DataHelper.CreateCopyright("SHOP", "3.8"));
                    #endregion
                }
            }
            else
            {
                PageHelper.ShowError(this.Context, "操作错误 :)", "请从正确的地址提交数据！");
            }
        }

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
