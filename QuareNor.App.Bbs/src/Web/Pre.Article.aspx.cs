/*
 * Shared base for forum front-end pages. On the first, non-postback load, Page_Load reads the
 * forum settings, stops with an error page if they are missing or the forum is closed, and
 * otherwise replaces the default page sizes. The list helpers create their BLL objects lazily,
 * read the "page" query value, filter by user when one is given, count the matching rows and then
 * request that page. GetTimeString and GetPages format times and reply-page links for the markup.
 */
using System;
using System.Data;
using System.Text;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;
using QuareNor.Common;
using QuareNor.App.Bbs.BLL;
using QuareNor.App.Bbs.Model;

namespace QuareNor.App.Bbs.Web
{
    public class Pre_Article : QuareNor.App.Bbs.Page.BasePager
    {
        //每页显示的文章数量
        protected int topicPageSize = 15;
        /// <summary>
        /// These defaults stay in force on postbacks, because Page_Load replaces them only when
        /// IsPostBack is false.
        /// </summary>
        protected int replyPageSize = 5;
        //当前页数
        protected int currPageIndex = 0;

        protected Reply bllReply = null;
        protected Topic bllTopic = null;
        protected Section bllSection = null;
        protected BbsInfo bbsModel = null;

        /// <summary>
        /// 页面的初始化
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //页面的初始化
            if (!IsPostBack)
            {
                bbsModel = BbsConfig.GetBbsInfo();
                if (bbsModel == null || bbsModel.state == 0)
                {
                    PageHelper.ShowError(Context, "论坛已关闭 :)");
                    return;
                }
                topicPageSize = bbsModel.topic_pagesize;
                replyPageSize = bbsModel.reply_pagesize;
                AssignData("copyright", DataHelper.CreateCopyright("MINBBS", "3.8"));
            }
        }

        /// <summary>
        /// 获取帖子的信息
        /// </summary>
        protected DataTable GetTopicList(int userId, string orderBy, out int recordCount)
        {
            if (bllTopic == null)
            {
                bllTopic = new Topic();
            }
            // A missing or non-numeric "page" value leaves currPageIndex at 0.
            int.TryParse(Request.QueryString["page"], out currPageIndex);

            StringBuilder andWhere = new StringBuilder();
            if (userId > 0)
            {
                andWhere.Append("and user_id=" + userId);
            }
            // The count uses the same filter as the list, and the paged GetList needs it as input.
            recordCount = bllTopic.GetCount(andWhere.ToString());
            return bllTopic.GetList(topicPageSize, currPageIndex, recordCount, "*", andWhere.ToString(), orderBy);
        }

        /// <summary>
        /// 获取帖子的信息
        /// </summary>
        protected DataTable GetReplyListt(int userId, string orderBy, out int recordCount)
        {
            if (bllReply == null)
            {
                bllReply = new Reply();
            }
            int.TryParse(Request.QueryString["page"], out currPageIndex);

            StringBuilder andWhere = new StringBuilder();
            if (userId > 0)
            {
                andWhere.Append("and user_id=" + userId);
            }
            recordCount = bllReply.GetCount(andWhere.ToString());
            return bllReply.GetList(replyPageSize, currPageIndex, recordCount, "*", andWhere.ToString(), orderBy);
        }

        /// <summary>
        /// 获取板块列表
        /// </summary>
        protected DataTable GetSectionList()
        {
            if (bllSection == null)
            {
                bllSection = new Section();
            }
            return bllSection.GetViewList();
        }

        /// <summary>
        /// 获得时间的描述
        /// </summary>
        protected string GetTimeString(string timeString)
        {
            // DateTime.Parse throws on text it cannot read. For example, 31 days returns the
            // original string, 5 days gives "5天前", exactly 1 day gives the yesterday text, and 2
            // days the day-before text. Spans under a day report hours, then minutes, then
            // seconds.
            TimeSpan t = DateTime.Now.Subtract(DateTime.Parse(timeString));
            if (t.Days > 30)
            {
                return timeString;
            }
            else if (t.Days >= 3)
            {
                return t.Days + "天前";
            }
            else if (t.Days >= 1)
            {
                if (t.Days == 1)
                {
                    return "昨天 ";
                }
                else
                {
                    return "前天 ";
                }
            }
            else if (t.Hours > 0)
            {
                return t.Hours + "小时前";
            }
            else if (t.Minutes > 0)
            {
                return t.Minutes + "分钟前";
            }
            else
            {
                return t.Seconds + "秒钟前";
            }
        }

        /// <summary>
        /// 获取回复信息表的分页信息
        /// </summary>
        protected string GetPages(string sid, string scount, string format)
        {
            StringBuilder sb = new StringBuilder();
            // A non-numeric count becomes 0, which produces an empty string.
            int count = Utils.IsNumeric(scount) ? int.Parse(scount) : 0;
            int id = Utils.IsNumeric(sid) ? int.Parse(sid) : 0;
            if (count != 0)
            {
                // This is ceiling division. For example, a count of 12 with a page size of 5 gives
                // 2 full pages plus a remainder of 2, so 3 pages.
                int pagecount = count / replyPageSize;
                pagecount = (count % replyPageSize) != 0 ? pagecount + 1 : pagecount;
                pagecount = pagecount == 0 ? 1 : pagecount;

                // Past three pages, only pages 1 to 3, then "...", then the last page are linked;
                // 7 pages gives 1, 2, 3 ... 7. In format, {0} is the id and {1} is the page
                // number.
                if (pagecount > 3)
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        sb.Append(string.Format(format, id, i));
                    }
                    sb.Append("..." + string.Format(format, id, pagecount));
                }
                else
                {
                    for (int i = 1; i <= pagecount; i++)
                    {
                        sb.Append(string.Format(format, id, i));
                    }
                }
            }
            return sb.ToString();
        }
    }
}
