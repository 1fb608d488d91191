using System;
using System.Data;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.Web
{
    /// <summary>
    /// 商城页面 首页逻辑
    /// </summary>
    public partial class Pre_Index : BasePager
    {
        private Article bllArticle = null;
        private Channel bllChannel = null;//栏目操作类
        private ShopInfo shopModel = null;//商城信息
        protected string webIndex = "/";//路径索引
        protected bool showPrice = false;//显示价格
        protected bool showKefu = false;//显示客服

        //页面载入
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                shopModel = ShopConfig.GetShopInfo();

                if (shopModel != null && shopModel.state == 0)
                {
                    PageHelper.ShowError(Context, "商城已关闭 :)", "商城已关闭，", ShopConfig.indexPath + "/" + shopModel.index_file);
                }
                else
                {
                    //其他
                    webIndex = ShopConfig.indexPath;
                    // Price type 1 limits prices to logged-in visitors; customer service shows
                    // only for kefu type 1.
                    showPrice = shopModel.goods_price_show_type == 1 ? IsLogined() : true;
                    showKefu = shopModel.kefu_show_type == 1 ? true : false;
                    AssignData("copyright", DataHelper.CreateCopyright("SHOP", "3.8"));
                }
            }
            else
            {
                PageHelper.ShowError(Context, "操作错误 :)", "请从正确的地址提交数据！");
            }
        }

        /// <summary>
        /// 获取分类列表
        /// </summary>
        public DataTable GetCategory()
        {
            if (bllChannel == null)
            {
                bllChannel = new Channel();
            }
            return bllChannel.GetList("and sys_model_id=" + ShopConfig.GetShopInfo().sys_model_id);
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        public DataTable GetGoodsList(int topCount, int goodsType, int stick, int commend, bool orderById)
        {
            // Created on first use, so several calls during one request share one Article.
            if (bllArticle == null)
            {
                bllArticle = new Article();
            }

            // An argument of -1 adds no condition. Example: goodsType 0, stick -1, commend 1 and
            // orderById true give "and ext_goods_type=0 and commend=1 order by id desc".
            StringBuilder strTemp = new StringBuilder();
            if (goodsType != -1)
                strTemp.Append("and ext_goods_type=" + goodsType);
            if (stick != -1)
                strTemp.Append(" and stick=" + stick);
            if (commend != -1)
                strTemp.Append(" and commend=" + commend);
            if (orderById == true)
            {
                // ORDER BY goes last so that it follows every condition.
                strTemp.Append(" order by id desc");
            }

            DataTable dt = bllArticle.GetList(shopModel.sys_model_id, topCount, strTemp.ToString());

            return dt;
        }
    }
}
