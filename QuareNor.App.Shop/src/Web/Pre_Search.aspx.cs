/*
 * Public shop search page. It builds a title-keyword condition and an optional price-range
 * condition from the q and p query values, pages matching articles of the shop's model ten at a
 * time, and binds a recommended-goods list. All work happens on a GET request; a postback shows an
 * error page, and shop info with state 0 shows a shop-closed page. Paging links carry q and p into
 * every page URL, so each page repeats the same search.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.App.Shop.Model;
namespace QuareNor.App.Shop.Web
{
    public partial class Pre_Search : BasePager
    {
        /// <summary>
        /// Created on first use in GetCategory.
        /// </summary>
        private Cms.BLL.Channel bllChannel = null;
        private ShopInfo shopModel = null;

        protected int lenChannel = 0;
        protected int pageSize = 10;//每页最多显示的条数
        protected int sysModelId = 0;//商城所用的模型ID
        /// <summary>
        /// Overwritten by TryParse from the page query value, then raised to at least 1.
        /// </summary>
        protected int currPageIndex = 1;
        protected string keyString = "";//搜索关键词
        protected string webIndex = "/";
        protected string byPrice = "";//搜索价格区间

        protected bool showPrice = false;//前台是否显示产品价格
        protected bool showKefu = false;//前台是否使用在线客服
        protected bool isLogined = false;//是否已登陆

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                PageHelper.ShowError(Context, "操作错误 :)", "请从正确的地址提交数据！");
                return;
            }
            isLogined = IsLogined();
            shopModel = ShopConfig.GetShopInfo();
            // A shop state of 0 means closed; the error page links back to the shop's index file.
            if (shopModel != null && shopModel.state == 0)
            {//商城已经关闭
                PageHelper.ShowError(Context, "商城已关闭 :)", "商城已关闭，",ShopConfig.indexPath + "/" + shopModel.index_file);
                return;
            }


            webIndex = ShopConfig.indexPath;
            // For example, goods_price_show_type 1 with no login gives false; any other type gives
            // true.
            showPrice = shopModel.goods_price_show_type == 1 ? (isLogined ? true : false) : true;//不允许未登陆用户查看价格
            showKefu = shopModel.kefu_show_type == 1 ? true : false;

            sysModelId = shopModel.sys_model_id;

            
            Cms.BLL.Article bll = new QuareNor.Cms.BLL.Article();
            int.TryParse(Request.QueryString["page"], out currPageIndex);
            int totalCount = 0;//总记录数
            // {0} is filled with the page number. q and p are URL-encoded so a keyword containing
            // spaces or & stays intact.
            string hrefPatern = ShopConfig.indexPath + "/search.aspx?q=" + HttpUtility.UrlEncode(Request.QueryString["q"]) + "&p=" + HttpUtility.UrlEncode(Request.QueryString["p"]) + "&page={0}";
            if (currPageIndex < 1) currPageIndex = 1;
            // totalCount comes back through out and drives the page count; "id desc" lists the
            // newest articles first.
            DataTable dtDataList=bll.GetList(sysModelId, pageSize, currPageIndex, GetAndWhere(),"id desc", out totalCount);
            
            #region Page Num
            // Paging links are built only when the current page has rows.
            string pageStr = (dtDataList.Rows.Count == 0 ? "" : Common.Pager.Pagination(totalCount, pageSize, currPageIndex, hrefPatern,
                                                                  "<a class=\"page-start\" href=\"{0}\">首页</a>",
                                                                  "<a class=\"page-prev\" href=\"{0}\">上一页</a>",
                                                                  "<a class=\"page-next\" href=\"{0}\">下一页</a>",
                                                                  "<a class=\"page-end\" href=\"{0}\">末页</a>",
                                                                  "<span class=\"page-cur\">{0}</span>",
                                                                  "<a class=\"page-item\" href=\"{0}\">{1}</a>",
                                                                  "<span class=\"page-break\">{0}</span>",
                                                                  "<span class=\"page-break\" title=\"已经是第一页了\">首页</span>" +
                                                                  "<span  class=\"page-break\" title=\"已经是第一页了\">上一页</span>",
                                                                  "<span class=\"page-break\" title=\"已经是最后一页了\">下一页</span>" +
                                                                  "<span  class=\"page-break\" title=\"已经是最后一页了\">末页</span>",
                                                                  true, true));
            #endregion

            rptDtList.DataSource = dtDataList.DefaultView;
            rptDtList.DataBind();

            //推荐

            DataTable recommendDtList = bll.GetList(sysModelId, shopModel.wel_size, "and ext_goods_type=0 and commend=1 order by id desc");
            rptNewList.DataSource = recommendDtList.DefaultView;
            rptNewList.DataBind();


            
            //copyright
            AssignData("pagestr", pageStr);
            AssignData("copyright", DataHelper.CreateCopyright("SHOP", "3.8"));
        }

        /// <summary>
        /// Returns the channels of the shop's model. It reads ShopConfig directly rather than the
        /// shopModel field.
        /// </summary>
        public DataTable GetCategory()
        {
            if (bllChannel == null) { bllChannel = new QuareNor.Cms.BLL.Channel(); }
            return bllChannel.GetList("and sys_model_id="+ShopConfig.GetShopInfo().sys_model_id.ToString());
        }
        /// <summary>
        /// Also sets keyString and byPrice for the page. A missing or unmatched filter becomes "and
        /// 1=0", which returns no rows. For example, p=50-100 with q=tea gives "and
        /// ext_price&lt;100 and ext_price&gt;=50 and [title] like" followed by the filtered
        /// '%tea%'.
        /// </summary>
        private string GetAndWhere()
        {
            //item标题 brand品牌 price价格区间
            keyString = (Request.QueryString["q"] == null ? "" : Request.QueryString["q"].ToString().Trim());
            byPrice = (Request.QueryString["p"] == null ? "" : Request.QueryString["p"].ToString().Trim());

            string andWhere = "";
            if (byPrice != "")
            {
                if (isLogined)
                {
                    //按价格区间搜索
                    switch (byPrice)
                    {
                        case "50":
                            andWhere = "and ext_price<50";
                            break;
                        case "50-100":
                            andWhere = "and ext_price<100 and ext_price>=50";
                            break;
                        // The key says 101, but the range starts at 100, so 100 falls into this
                        // bucket and not the one above.
                        case "101-200":
                            andWhere = "and ext_price<200 and ext_price>=100";
                            break;
                        case "201-300":
                            andWhere = "and ext_price<300 and ext_price>=200";
                            break;
                        case "300":
                            andWhere = "and ext_price>=300";
                            break;
                        default://不存在价格区间
                            break;
                    }
                    if (andWhere != "")
                    {
                        // With a known range and an empty keyword, the like pattern is "%%", which
                        // matches any non-null title.
                        andWhere += " and [title] like " + SqlHelper.FieldFilter("%" + keyString + "%");
                    }
                    else
                    {
                        // An unrecognised p value makes the search return nothing.
                        andWhere = "and 1=0";
                    }
                }
                else
                {
                    // A price filter from a visitor who is not logged in also returns nothing.
                    andWhere = "and 1=0";
                }
            }
            else
            {
                // With no price filter, an empty keyword returns nothing rather than every
                // article.
                andWhere = (keyString == "" ? "and 1=0" : "and [title] like " + SqlHelper.FieldFilter("%" + keyString + "%"));
            }
            return andWhere;
        }

    }
}
