/*
 * Base page for the forum topic list. It exposes protected helpers that fetch paged topics, sticky
 * topics and sections, and that format pagers, relative times, moderator links and per-topic
 * reply-page links. On the first request, Page_Load stops with an error when the settings are
 * missing or state is 0. It then copies the page sizes, picks the sort order, loads the section
 * named by cid and decides whether the logged-in user moderates it. The helpers read those fields,
 * so without Page_Load they see only the field defaults.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.App.Bbs.BLL;
using QuareNor.App.Bbs.Model;
using QuareNor.App.Bbs;

namespace QuareNor.App.Bbs.Web
{
    public class Pre_Forum : QuareNor.App.Bbs.Page.BasePager
    {
        /// <summary>
        /// These defaults apply only until Page_Load copies topic_pagesize and reply_pagesize from
        /// the forum settings.
        /// </summary>
        protected int topicPageSize = 15;
        protected int replyPageSize = 15;
        protected int currPageIndex = 0;
        protected int sectionId = 0;
        protected bool isManager = false;

        /// <summary>
        /// Passed to the data layer as the order by text. The default "id" lists topics in
        /// ascending id order.
        /// </summary>
        protected string orderby = "id";//排序依据


        protected QuareNor.App.Bbs.BLL.Topic bllTopic = null;
        protected QuareNor.App.Bbs.BLL.Section bllSection = null;
        protected QuareNor.App.Bbs.Model.SectionInfo sectionInfo = null;

        protected BbsInfo bbsModel = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.bbsModel = BbsConfig.GetBbsInfo();
                if (this.bbsModel == null || this.bbsModel.state == 0)
                {
                    PageHelper.ShowError(this.Context, "论坛已关闭 :)");
                    return;
                }

                this.topicPageSize =  this.bbsModel.topic_pagesize;
                this.replyPageSize =  this.bbsModel.reply_pagesize;

                string by = Request.QueryString["by"];
                // Only by=1 switches to descending id. Any other value, or none, keeps ascending
                // order.
                orderby = by == "1" ? "id desc" : orderby;

                if (bllSection == null)
                {
                    bllSection = new QuareNor.App.Bbs.BLL.Section();
                }

                // A missing or non-numeric cid leaves sectionId at 0, which means no section
                // filter and no sectionInfo.
                int.TryParse(Request["cid"], out sectionId);
                if (sectionId > 0)
                {
                    sectionInfo = bllSection.GetSectionInfo(sectionId);
                }


                if (IsLogined())
                {
                    if (sectionInfo != null)
                    {
                        // Wrapping both the list and the name in commas makes the match exact. For
                        // user_names "ab,cd", the text ",ab,cd," contains ",cd," but not ",c,".
                        string userNames = "," + sectionInfo.user_names + ",";
                        isManager = userNames.Contains("," + GetUserName() + ",");
                    }
                }
                AssignData("copyright", QuareNor.Cms.Utility.DataHelper.CreateCopyright("MINBBS", "3.8"));
            }
        }

        /// <summary>
        /// 绑定主题列表
        /// </summary> 
        protected DataTable GetTopicList(out int recordCount)
        {
            if (bllTopic == null)
            {
                bllTopic = new QuareNor.App.Bbs.BLL.Topic();
            }

            // A missing or non-numeric page leaves currPageIndex at 0. GetPageString later reuses
            // this value to mark the current page.
            int.TryParse(Request.QueryString["page"], out currPageIndex);

            StringBuilder sbAndWhere = new StringBuilder();
            // The fragment begins with " and ", as the data layer expects. It is empty when no
            // section is chosen, so topics from all sections are listed.
            sbAndWhere.Append(sectionId > 0 ? " and section_id=" + sectionId : "");
            return bllTopic.GetUDataList(this.topicPageSize, currPageIndex, sbAndWhere.ToString(), orderby, out recordCount);
        }

        protected DataTable GetTopicStickList()
        {
            if (bllTopic == null)
            {
                bllTopic = new QuareNor.App.Bbs.BLL.Topic();
            }
            StringBuilder sbAndWhere = new StringBuilder();
            sbAndWhere.Append(sectionId > 0 ? " and section_id=" + sectionId : "");
            // Sticky topics are fetched unpaged and separately from the paged list.
            sbAndWhere.Append(" and stick=1");
            return bllTopic.GetUDataList(sbAndWhere.ToString());
        }

        protected DataTable GetSectionList()
        {
            return bllSection.GetViewList();
        }

        /// <summary>
        /// 获取动态分页
        /// </summary>
        protected string GetPageString(int recordCount)
        {
            if (recordCount <= 0)
            {
                return "";
            }
            // Page links take the form forum-{sectionId}-{page}.aspx under the forum index path.
            // The {0} placeholder is left for Pager.Pagination to fill.
            string urlFormat = BbsConfig.indexPath + "/forum-" + sectionId + "-{0}.aspx";
            return Pager.Pagination(recordCount, this.topicPageSize, currPageIndex, urlFormat, "",
                "<a class=\"page-prev\" href=\"{0}\">上一页</a>",
                "<a class=\"page-next\" href=\"{0}\">下一页</a>",
                "",
                "<span class=\"page-cur\">{0}</span>",
                "<a class=\"page-item\" href=\"{0}\">{1}</a>",
                "<span class=\"page-break\">{0}</span>",
                "<span class=\"page-break\" title=\"已经是第一页了\">首页</span><span  class=\"page-break\" title=\"已经是第一页了\">上一页</span>",
                "<span class=\"page-break\" title=\"已经是最后一页了\">下一页</span><span  class=\"page-break\" title=\"已经是最后一页了\">末页</span>",
                false, false);

        }

        protected string GetTimeString(string timeString)
        {
            // Picks a label from the age of the parsed time. Over 30 whole days returns the input
            // unchanged, 3 to 30 days gives a day count, 1 or 2 days give fixed labels, and under
            // a day gives hours, else minutes, else seconds. Days count whole 24-hour units, so an
            // age of 47 hours is 1 day.
            TimeSpan ts = DateTime.Now.Subtract(DateTime.Parse(timeString));
            if (ts.Days > 30)
            {
                return timeString;
            }
            else if (ts.Days >= 3)
            {
                return ts.Days + "天前";
            }
            else if (ts.Days >= 1)
            {
                if (ts.Days == 1)
                {
                    return "昨天 ";
                }
                else
                {
                    return "前天 ";
                }
            }
            else
            {
                if (ts.Hours > 0)
                {
                    return ts.Hours + "小时前";
                }
                else if (ts.Minutes > 0)
                {
                    return ts.Minutes + "分钟前";
                }
                else
                {
                    return ts.Seconds + "秒钟前";
                }
            }
        }

        protected string GetUserNames(string urlFromat)
        {
            // Needs the sectionInfo set by Page_Load. Each name in the comma list is put through
            // the format once, in list order.
            string[] userNameArray = sectionInfo.user_names.Split(',');
            StringBuilder sbUsers = new StringBuilder();
            foreach (string userName in userNameArray)
            {
                sbUsers.Append(string.Format(urlFromat, userName));
            }
            return sbUsers.ToString();
        }

        protected string GetPages(string sid, string scount, string format)
        {
            StringBuilder sb = new StringBuilder();
            // A non-numeric count or id becomes 0, and a zero count returns an empty string.
            int count = Utils.IsNumeric(scount) ? int.Parse(scount) : 0;
            int id = Utils.IsNumeric(sid) ? int.Parse(sid) : 0;
            if (count != 0)
            {
                // Ceiling division over replyPageSize. With size 15, 40 replies give 2 plus 1 for
                // the remainder, so 3 pages linked as 1, 2, 3. 100 replies give 7 pages, linked as
                // 1, 2, 3, then "..." and 7.
                int pages = count / this.replyPageSize;
                pages = count % this.replyPageSize != 0 ? pages + 1 : pages;
                pages = pages == 0 ? 1 : pages;

                if (pages > 3)
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        sb.Append(string.Format(format, id, i));
                    }
                    sb.Append("..." + string.Format(format, id, pages));
                }
                else
                {
                    for (int i = 1; i <= pages; i++)
                    {
                        sb.Append(string.Format(format, id, i));
                    }
                }
            }
            return sb.ToString();
        }

        protected string GetCheckboxTopic(string sid, string format)
        {
            // Only moderators of the current section get the checkbox markup. Everyone else gets
            // an empty string.
            return this.isManager ? string.Format(format, sid) : "";
        }
    }
}
