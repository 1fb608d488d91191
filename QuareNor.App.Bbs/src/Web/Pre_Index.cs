/*
 * Renders the forum index page. On first request it gathers online counts and shows an error page
 * when the settings are missing or state is 0. Otherwise it binds a navigation repeater and a
 * section list repeater from one shared DataView of sections. The list's ItemDataBound handler
 * re-filters that same view to bind each item's child boards, so the view's RowFilter is shared
 * state that depends on binding order. The other helpers return formatted times, user links,
 * today's post counts, cached grade icons, online users and friend links for display.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;

using QuareNor.App.Bbs.Model;
using QuareNor.App.Bbs.BLL;
using QuareNor.Cms.Page;
using QuareNor.Common;
using QuareNor.App.UCenter.BLL;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;

namespace QuareNor.App.Bbs.Web
{
    public class Pre_Index : QuareNor.App.Bbs.Page.BasePager
    {
        /// <summary>
        /// Shared by Page_Load and rptList_ItemDataBound; both change its RowFilter in turn.
        /// </summary>
        private DataView rptDataView = null;
        protected Section bllSection = null;
        protected BbsInfo bbsModel = null;
        protected int onlineCount = 0;
        protected int onlineUserCount = 0;
        protected int guestCount = 0;
        protected int sectionId = 0;

        protected System.Web.UI.WebControls.Repeater rptList;
        protected System.Web.UI.WebControls.Repeater rptNav;

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // onlineCount includes fakeCount, so guests are derived from it. For example, 10
                // online plus 5 fake with 4 users gives 11 guests.
                onlineCount = QuareNor.Cms.BLL.IUser.onlineCount + QuareNor.Cms.BLL.IUser.fakeCount;
                onlineUserCount = QuareNor.Cms.BLL.IUser.onlineUserCount;
                guestCount = onlineCount - onlineUserCount;

                // 读取论坛配置信息
                bbsModel = BbsConfig.GetBbsInfo();
                // Returning early leaves both repeaters unbound.
                if (bbsModel == null || bbsModel.state == 0)
                {
                    PageHelper.ShowError(this.Context, "论坛已关闭 :)");
                    return;
                }
                if (bllSection == null)
                {
                    bllSection = new Section();
                }

                //列表
                int.TryParse(Request["cid"], out this.sectionId);
                // A missing or non-integer cid leaves sectionId at 0 through the preceding
                // TryParse.
                rptDataView = bllSection.GetViewList().DefaultView;
                rptDataView.RowFilter = "parent_id=0";
                
                // The nav repeater is bound while the filter still selects top-level rows, before
                // the filter is changed for the list.
                this.rptNav.DataSource = rptDataView;
                this.rptNav.DataBind();


                // With cid=5, the list shows only the section whose id is 5; with no cid, it shows
                // all top-level sections.
                rptDataView.RowFilter = this.sectionId > 0 ? "id=" + this.sectionId : "parent_id=0";
                this.rptList.DataSource = rptDataView;
                this.rptList.DataBind();

                // 版权
                AssignData("copyright", DataHelper.CreateCopyright("MINBBS", "3.8"));
            }
        }

        /// <summary>
        /// 遍历二级版块与三级版块
        /// </summary>
        protected void rptList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Items whose template has no rptBoard are skipped.
            Repeater rptBoard = (Repeater)e.Item.FindControl("rptBoard");
            if (rptBoard != null)
            {
                DataRowView drv = (DataRowView)e.Item.DataItem;
                // For a row with id 3, the nested repeater gets the rows whose parent_id is 3.
                rptDataView.RowFilter = "parent_id=" + drv["id"].ToString();
                rptBoard.DataSource = rptDataView;
                rptBoard.DataBind();
            }
        }

        protected int GetSectionId(string sectionId)
        {
            // Input that is not numeric maps to 0.
            if (Utils.IsNumeric(sectionId))
            {
                return int.Parse(sectionId);
            }
            return 0;
        }

        /// <summary>
        /// 多少时间以前
        /// </summary>
        protected string GetTimeString(string timeString)
        {
            // DateTime.Parse throws on text it cannot parse. For example, a 90-minute gap has Days
            // 0 and Hours 1, giving "1小时前", and a 26-hour gap has Days 1.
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
                // Only Days 1 or 2 reach this branch; each label keeps a trailing space.
                return (t.Days == 1 ? "昨天 " : "前天 ");
            }
            else
            {
                if (t.Hours > 0)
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
        }
        /// <summary>
        /// 获取用户匹配的字符
        /// </summary>
        protected string GetUserString(string userNames, string urlFromat)
        {
            // Each name is placed into the {0} slot of urlFromat. An empty input still yields one
            // item, formatted with an empty name.
            string[] userlist = userNames.Split(',');
            StringBuilder sbUserLinks = new StringBuilder();
            foreach (string user in userlist)
            {
                sbUserLinks.Append(string.Format(urlFromat, user));
            }
            return sbUserLinks.ToString();
        }

        /// <summary>
        /// 今日发帖量
        /// </summary>
        protected int GetTodayCount(string sectionId)
        {
            //今日新帖
            if (bllSection == null)
            {
                bllSection = new Section();
            }
            //回复按所属主题的版块统计
            string today = QuareNor.Cms.Custom.SiteConfig.IsAccess ? " and datediff('d',addtime,Now())=0" : " and datediff(day,addtime,getdate())=0";
            // Today's topics in the section plus today's replies to topics in that section; a
            // non-numeric sectionId counts section 0.
            return bllSection.GetTopicTodayCount(GetSectionId(sectionId)) + new Reply().GetCount(" and topic_id in (select id from bbs_topic where section_id=" + GetSectionId(sectionId) + ")" + today);
        }


        /// <summary>
        /// 用户头衔标识列表
        /// </summary>
        protected string GetUserListIcon(string htmlFormat)
        {
            string cacheKey = "@bbs_userlist_icon_cache";
            object grade = DataCache.GetCache(cacheKey);
            // The cache key is fixed, so the htmlFormat from the first call is the one cached and
            // later formats are ignored.
            if(grade == null)
            {
                grade = UGrade.GetFormatGradeNames(htmlFormat);
                DataCache.SetCache(cacheKey, grade);
            }
            return grade.ToString();
        }



        /// <summary>
        /// 用户在线列表
        /// </summary>
        protected string GetOnlineList(string htmlFormat)
        {
            return IUser.GetOnlineFormat(htmlFormat);
        }

        /// <summary>
        /// 论坛友情链接
        /// </summary>
        protected string GetFriendLink()
        {
            string cachekey = "@bbs-friendlink";
            object o = DataCache.GetCache(cachekey);
            // The first call builds the links, caches them and returns the new string; later calls
            // return the cached text.
            if (o == null)
            {
                string link = DataHelper.CreateFriendLink(1, "</li><li>");
                DataCache.SetCache(cachekey, link);
                return link;
            }
            return o.ToString();
        }
    }
}
