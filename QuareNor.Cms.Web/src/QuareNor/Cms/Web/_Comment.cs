/*
 * Shows one article's comment page on the public site. It loads the article row for aid and passes
 * each of its columns to the page template through AssignData. It then binds one page of that
 * article's comments along with a pager string. A missing article sends the visitor to
 * /error.html.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Common;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web
{
    public partial class _Comment : QuareNor.Cms.Page.SitePager
    {
        private int sysModelId = 1;
        private Comment bllComment = new Comment();
        private int pageSize = 15;
        public int currPageIndex = 1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                int aid = 0;
                int.TryParse(Request.QueryString["aid"], out aid);
                // TryParse writes 0 on failure, so a missing or invalid page becomes 0 and is then
                // raised to 1 below.
                int.TryParse(Request.QueryString["page"], out this.currPageIndex);
                int totalCount = 0;
                // Link pattern for the pager: aid 5 gives /comment-5-{0}.aspx, with {0} left for
                // the page number.
                string linkUrl = "/comment-" + aid + "-{0}.aspx";

                if (currPageIndex < 1) { currPageIndex = 1; }

                DataRow dr = new BLL.Article().GetDataRow(this.sysModelId, aid);
                if (dr == null)
                {
                    Response.Redirect("/error.html");
                }
                else
                {
                    foreach (DataColumn myCol in dr.Table.Columns)
                    {
                        AssignData(myCol.ColumnName, dr[myCol.ColumnName]);
                    }


                    // The BLL page index is zero-based, so page 1 is requested as 0, fifteen rows
                    // per page.
                    DataTable dt = this.bllComment.GetList(this.sysModelId, pageSize, currPageIndex - 1, aid, -1, false, out totalCount);

                    this.rptList.DataSource = dt.DefaultView;
                    this.rptList.DataBind();

                    string pagestr = dt.Rows.Count == 0 ? "暂无评论！" : Pager.Pagination(totalCount, pageSize, currPageIndex, linkUrl);

                    AssignData("aid", aid);
                    AssignData("cid", dr["channel_id"].ToString());
                    AssignData("gid", this.sysModelId);
                    AssignData("pagestr", pagestr);
                }
            }
        }
    }
}
