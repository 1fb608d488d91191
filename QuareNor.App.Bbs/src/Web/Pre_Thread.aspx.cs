/*
 * Serves a forum thread page. On first load it reads the forum settings and shows an error when
 * they are missing or the forum is closed. Otherwise it takes the reply page size and sort order,
 * and loads the topic with its author data from fid. It then adds one to the topic's hits and
 * loads its section. The protected helpers that follow page the replies, build pager links, format
 * times and list moderators as links. They also render star images for a grade. Fields set in
 * Page_Load and GetReplyList are read by later helpers, so Page_Load must run first.
 */
using System;
using System.Web;
using System.Text;
using System.Data;
using System.Collections.Generic;
using QuareNor;
using QuareNor.Common;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.App.Bbs;
using QuareNor.App.Bbs.BLL;
using QuareNor.App.Bbs.Model;

namespace  QuareNor.App.Bbs.Web
{
    public class Pre_Thread : QuareNor.App.Bbs.Page.BasePager
    {
        #region WebForm
        /// <summary>
        /// 15 applies only until Page_Load copies reply_pagesize from the settings.
        /// </summary>
        protected int replyPageSize = 15;
        protected int topicId = 0;
        protected int currPageIndex = 0;
        protected int currPageItemIndex = 0;
        /// <summary>
        /// Ascending by id unless the query string has by=1, which gives "id desc".
        /// </summary>
        protected string orderby = "id";
        protected Reply bllReply = null;
        protected SectionInfo sectionInfo = null;
        protected Section bllSection = null;
        protected Topic bllTopic = null;
        protected BbsInfo bbsModel = null;
        protected DataRow drReply = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Null settings or state 0 show the error and skip all loading below.
                bbsModel = BbsConfig.GetBbsInfo();
                if (bbsModel == null || bbsModel.state == 0)
                {
                    PageHelper.ShowError(this.Context, "论坛已关闭 :)");
                }
                else
                {
                    replyPageSize = bbsModel.reply_pagesize;
                    string by = Request.QueryString["by"];
                    orderby = (by == "1") ? "id desc" : orderby;
                    // A missing or non-numeric fid leaves topicId 0, so the lookup uses "and
                    // id=0".
                    int.TryParse(Request["fid"], out topicId);
                    if (bllTopic == null)
                    {
                        bllTopic = new Topic();
                    }
                    DataTable topicTable = bllTopic.GetUDataList( "and id=" + topicId);
                    if (topicTable.Rows.Count == 0)
                    {
                        PageHelper.ShowError(this.Context, "帖子不存在 :)", "帖子不存在，", BbsConfig.indexPath + "/" + bbsModel.index_file);
                    }
                    else
                    {
                        drReply = topicTable.Rows[0];
                        List<Model_Field> fieldAndValues = new List<Model_Field>();
                        // Reads hits from the loaded row and writes back that value plus one
                        // through the unquoted "integer" path. For example, 41 is written as
                        // hits=42.
                        fieldAndValues.Add(new Model_Field("integer", "hits", (int.Parse(drReply["hits"].ToString()) + 1).ToString()));
                        bllTopic.Update(fieldAndValues, "and [id]=" + drReply["id"].ToString());
                        if (bllSection == null)
                        {
                            bllSection = new Section();
                        }
                        // The section id comes from the topic row. sectionInfo is later used by
                        // GetUserNames.
                        sectionInfo = bllSection.GetSectionInfo(int.Parse(drReply["section_id"].ToString()));
                        //-- 版权
                        AssignData("copyright", DataHelper.CreateCopyright("MINBBS", "3.8"));
                    }
                }
            }
        }
        /// <summary>
        /// 回复集
        /// </summary>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        protected DataTable GetReplyList(out int recordCount, out int currPageItemIndex)
        {
            if (bllReply == null)
            {
                bllReply = new Reply();
            }
            // A missing, non-numeric, zero or negative page becomes page 1.
            int.TryParse(Request.QueryString["page"], out currPageIndex);
            if (currPageIndex < 1)
            {
                currPageIndex = 1;
            }
            // Example: with 15 per page and page 2 this gives 16. The out parameter shadows the
            // field of the same name, so only the caller receives this value.
            currPageItemIndex = replyPageSize * (currPageIndex - 1) + 1;
            StringBuilder andWhere = new StringBuilder();
            // Limits replies to this topic; the sort is the orderby chosen in Page_Load.
            andWhere.Append("and topic_id=" + topicId);
            return bllReply.GetUDataList(replyPageSize, currPageIndex, andWhere.ToString(), orderby, out recordCount);
        }
        /// <summary>
        /// 获取版块集
        /// </summary>
        /// <returns></returns>
        protected DataTable GetSectionList()
        {
            // bllSection is assigned only in Page_Load's found-topic branch, so this must run
            // after that.
            return bllSection.GetViewList();
        }
        protected string GetPageString(int recordCount)
        {
            // With no replies there is no pager, only an empty string.
            if (recordCount == 0)
            {
                return "";
            }
            else
            {
                // The {0} slot is left for Pager.Pagination to fill with a page number.
                // currPageIndex must already be set by GetReplyList.
                string baseURL = "/bbs/thread-" + topicId + "-{0}.aspx";
                return Pager.Pagination(
                    recordCount,
                    replyPageSize,
                    currPageIndex,
                    baseURL,                            //-- 基准URL
                    "",                                 //-- 首页
                    "<a class=\"page-prev\" href=\"{0}\">上一页</a>",                 //-- 前一页
                    "<a class=\"page-next\" href=\"{0}\">下一页</a>",                 //-- 后一页
                    "",                                 //-- 末页
                    "<span class=\"page-cur\">{0}</span>",             //-- 当前页
                    "<a class=\"page-item\" href=\"{0}\">{1}</a>",       //-- 其它页
                    "<span class=\"page-break\">{0}</span>",
                    "<span class=\"page-break\" title=\"已经是第一页了\">首页</span><span  class=\"page-break\" title=\"已经是第一页了\">上一页</span>",                        //-- 前一页灰色显示
                    "<span class=\"page-break\" title=\"已经是最后一页了\">下一页</span><span  class=\"page-break\" title=\"已经是最后一页了\">末页</span>",
                    false,
                    false
                );
            }
        }
        /// <summary>
        /// 前台时间显示格式处理
        /// </summary>
        /// <param name="timeString"></param>
        /// <returns></returns>
        protected string GetTimeString(string timeString)
        {
            // The input must be parseable by DateTime.Parse. Over 30 days returns the input text;
            // 3 to 30 days gives "N天前"; one day gives "昨天 " and two days "前天 ". Under a day it
            // uses hours, then minutes, then seconds. For example, 50 hours gives Days 2 and "前天
            // ", and 90 minutes gives "1小时前".
            TimeSpan ts = DateTime.Now.Subtract(DateTime.Parse(timeString));
            if (ts.Days > 30)
            {
                return timeString;
            }
            else
            {
                if (ts.Days >= 3)
                {
                    return ts.Days + "天前";
                }
                else
                {
                    if (ts.Days >= 1)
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
                        else
                        {
                            if (ts.Minutes > 0)
                            {
                                return ts.Minutes + "分钟前";
                            }
                            else
                            {
                                return ts.Seconds + "秒钟前";
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 显示日期
        /// </summary>
        /// <param name="timeString"></param>
        /// <returns></returns>
        protected string GetSubTimeString(string timeString)
        {
            // Keeps at most the first 10 characters; a 19-character string is cut to 10, and
            // shorter strings pass through.
            if (timeString.Length > 10)
            {
                return timeString.Substring(0, 10);
            }
            return timeString;
        }
        /// <summary>
        /// 版主名字
        /// </summary>
        /// <param name="urlFromat"></param>
        /// <returns></returns>
        protected string GetUserNames(string urlFromat)
        {
            // Each comma-separated name is formatted into {0} of urlFromat and appended with no
            // separator. For example, "a,b" gives two formatted copies back to back.
            string[] userNameArr = sectionInfo.user_names.Split(',');
            StringBuilder sb = new StringBuilder();
            foreach (string s in userNameArr)
            {
                sb.Append(string.Format(urlFromat, s));
            }
            return sb.ToString();
        }
        /// <summary>
        /// 星级图片
        /// </summary>
        /// <param name="gradeString"></param>
        /// <param name="imgFromat"></param>
        /// <returns></returns>
        protected string GetStarLevel(string gradeString, string imgFromat)
        {
            // Non-numeric input becomes 100 and falls to the default branch. Grade 0 gives three
            // images with 3, and 1 gives one image with 3. Grade 2 gives one with 2; 3 and any
            // other value give one with 1.
            int grade = QuareNor.Common.Utils.IsNumeric(gradeString) ? int.Parse(gradeString) : 100;
            StringBuilder sb = new StringBuilder();
            switch (grade)
            {
                case 0:
                    sb.Append(string.Format(imgFromat, 3));
                    sb.Append(string.Format(imgFromat, 3));
                    sb.Append(string.Format(imgFromat, 3));
                    break;
                case 1:
                    sb.Append(string.Format(imgFromat, 3));
                    break;
                case 2:
                    sb.Append(string.Format(imgFromat, 2));
                    break;
                case 3:
                    sb.Append(string.Format(imgFromat, 1));
                    break;
                default:
                    sb.Append(string.Format(imgFromat, 1));
                    break;
            }
            return sb.ToString();
        }
        #endregion
    }
}
