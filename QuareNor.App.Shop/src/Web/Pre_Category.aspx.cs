using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.Web
{
    /// <summary>
    /// 商城页面 分类列表
    /// </summary>
    public partial class Pre_Category : BasePager
    {
        private Channel bllChannel = null;//栏目操作类
        private ShopInfo shopModel = null;//商城信息
        /// <summary>
        /// A channel whose no_list_len is at most this value gets no parent link in the breadcrumb,
        /// and one whose no_list_len equals it lists goods from every channel of the shop model.
        /// </summary>
        protected int lenChannel = 1;//栏目定长(顶级栏目的no_list_len)
        protected int pageSize = 20;//页面大小
        protected int channelId = 0;//栏目编号
        protected int currPageIndex = 1;//当前页数
        protected string webIndex = "/";//路径索引
        protected bool showPrice = false;//显示价格
        protected bool showKefu = false;//显示客服

        //页面载入
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                shopModel = ShopConfig.GetShopInfo();

                // State 0 means the shop is closed; the error page links back to the shop's index
                // file.
                if (shopModel != null && shopModel.state == 0)
                {
                    PageHelper.ShowError(Context, "商城已关闭 :)", "商城已关闭，", ShopConfig.indexPath + "/" + shopModel.index_file);
                }
                else
                {
                    //其他
                    webIndex = ShopConfig.indexPath;
                    // Price type 1 shows prices only to logged-in visitors, and any other value
                    // always shows them; customer service shows only for kefu type 1.
                    showPrice = shopModel.goods_price_show_type == 1 ? IsLogined() : true;
                    showKefu = shopModel.kefu_show_type == 1 ? true : false;

                    //绑定列表
                    bllChannel = new Channel();

                    //获取参数
                    Int32.TryParse(Request.QueryString["id"], out channelId);

                    //获取栏目
                    ChannelInfo cModel = channelId > 0 ? bllChannel.GetChannelInfo(channelId) : null;
                    // A deeper channel gets a link to its parent's category page before its own
                    // title. Example: channel 12 under parent 3 gives " > <a
                    // href='./category-3.aspx'>parent title</a> > channel title", while a
                    // top-level channel gives just " > title".
                    string sNav = "";
                    if (cModel != null)
                    {
                        //获取导航
                        sNav = (cModel.no_list_len <= lenChannel ? "" : " > <a href='./category-" + cModel.parent_id + ".aspx'>" + Channel.GetTitle(cModel.parent_id) + "</a>") + " > " + cModel.title;
                        
                    }

                    //绑定商品列表
                    Article bllArticle = new Article();
                    // A missing or non-numeric page falls back to the first page.
                    if (!Int32.TryParse(Request.QueryString["page"], out currPageIndex))
                    {
                        currPageIndex = 1;
                    }
                    int allRecord = 0;
                    // {0} is left for the pager to fill with each page number; for channel 12 the
                    // link ends in "/category-12.aspx?page={0}" after the shop's index path.
                    string sLink = channelId > 0 ? ShopConfig.indexPath + "/category-" + channelId + ".aspx?page={0}" : ShopConfig.indexPath + "/category.aspx?page={0}";
                    string sWhere = "";
                    if (cModel != null)
                    {
                        // A top-level channel lists goods from every channel of the shop's model,
                        // a deeper one lists only its own goods, and no channel leaves the filter
                        // empty.
                        sWhere = cModel.no_list_len == lenChannel ? "and channel_id in(select [id] from " + Channel.GetTableName() + " where sys_model_id=" + shopModel.sys_model_id + ")" : "and channel_id=" + channelId;
                    }
                    int listModelId = cModel != null ? cModel.sys_model_id : shopModel.sys_model_id;
                    DataTable dtList = bllArticle.GetList(listModelId, pageSize, currPageIndex, sWhere, "id desc", out allRecord);
                    // Pager HTML is built only when the current page has rows; the string
                    // arguments are the templates for first, previous, next, last, current,
                    // numbered and disabled items.
                    string sPageStr = dtList.Rows.Count == 0 ? "" : Common.Pager.Pagination(allRecord, pageSize, currPageIndex, sLink,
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
                    rptDtList.DataSource = dtList.DefaultView;
                    rptDtList.DataBind();

                    //绑定最新上架
                    DataTable dtNews = bllArticle.GetList(shopModel.sys_model_id, shopModel.wel_size, "and ext_goods_type=0 and commend=1 order by id desc");
                    // The recommended list holds up to wel_size goods with ext_goods_type 0 and
                    // commend 1, newest id first.
                    rptNewList.DataSource = dtNews.DefaultView;
                    rptNewList.DataBind();

                    AssignData("navstr", sNav);
                    AssignData("pagestr", sPageStr);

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
            // Created here if needed, because this public method can run when Page_Load skipped
            // the branch that creates bllChannel.
            if (bllChannel == null)
            {
                bllChannel = new Channel();
            }
            // Shop settings are fetched again rather than read from shopModel, which only a first
            // request sets.
            return bllChannel.GetList("and sys_model_id=" + ShopConfig.GetShopInfo().sys_model_id);
        }
    }
}
