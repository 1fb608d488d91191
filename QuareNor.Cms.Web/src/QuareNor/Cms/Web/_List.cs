/*
 * Public article list page. On the first request it reads the page number and loads that page of
 * articles for model 1 in channel 5, newest first. It binds them to rptList and passes the model
 * id and pager HTML through AssignData as "gid" and "pagestr".
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Safe;

namespace QuareNor.Cms.Web
{
    public class _List : QuareNor.Cms.Page.SitePager
    {
        protected System.Web.UI.WebControls.Repeater rptList;

        private int sysModelId = 1;
        private Article bllArticle = new Article();

        private int pageSize = 15;
        /// <summary>
        /// 1-based page index, public so it can be read outside the class; it is 1 or more once
        /// Page_Load has run.
        /// </summary>
        public int currPageIndex = 1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {

                // A missing or non-numeric page makes TryParse store 0, which the check below
                // raises to 1.
                Int32.TryParse(Request.QueryString["page"], out currPageIndex);
                int totalCount = 0;

                //分页基础URL。{0}表示{开始页、上一页、第一页、。。。，末页}的URL片段
                string baseUrl = "/list-{0}.aspx";

                //过滤分页参数
                if (currPageIndex < 1)
                    currPageIndex = 1;


                // The base URL "/list-{0}.aspx" holds '/', so Pager adds no '?' and page 3 links
                // to "/list-3.aspx". An empty result gets no pager, and every [1] in the pager
                // output becomes the current page.
                DataTable dt = bllArticle.GetList(sysModelId, pageSize, currPageIndex, " and channel_id=5", "id desc", out totalCount);

                //获取分页码HTML代码
                string pageHtml = dt.Rows.Count == 0 ? "": QuareNor.Common.Pager.Pagination(totalCount, pageSize, currPageIndex, baseUrl, 
                    "<a class=\"page-start\" href=\"{0}\">首页</a>",
                    "<a class=\"page-prev\" href=\"{0}\">上一页</a>",
                    "<a class=\"page-next\" href=\"{0}\">下一页</a>",
                    "<a class=\"page-end\" href=\"{0}\">末页</a>",
                    "<span class=\"page-cur\">{0}</span>",
                    "<span class=\"page-break\">{0}</span>",
                    "<span class=\"page-break\" title=\"已经是第一页了\">首页</span><span  class=\"page-break\" title=\"已经是第一页了\">上一页</span>",
                    "<span class=\"page-break\" title=\"已经是最后一页了\">下一页</span><span  class=\"page-break\" title=\"已经是最后一页了\">末页</span>",
                    true,//是否启用ajax分页
                    true//替换特殊标记[1]为当前页码
                );
                
                rptList.DataSource = dt.DefaultView;
                rptList.DataBind();

                AssignData("gid", sysModelId);
                AssignData("pagestr", pageHtml);


            }
        }
    }
}
