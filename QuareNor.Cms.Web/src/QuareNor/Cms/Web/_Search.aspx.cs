/*
 * Renders site search results: gid 0 searches users by username, and any other gid searches
 * article titles in that model. Page_Load runs the query, keeps the rows in rList and passes the
 * count, the encoded word and the pager HTML through AssignData. GetRecordList then formats each
 * kept row with a fragment read from a path, so it depends on the fields set during a first,
 * non-postback load.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Text;

using QuareNor.Cms.Web.Admin;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web
{
    public partial class _Search : SitePager
    {
        int pageSize = 15;

        private DataTable rList;
        int sysModelId;
        string word;
        int currPageIndex;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // TryParse leaves 0 when gid is missing or not a number, which selects the user
                // search. A bad page value also becomes 0 and is raised to 1 below.
                Int32.TryParse(Request.QueryString["gid"], out sysModelId);
                Int32.TryParse(Request.QueryString["page"], out currPageIndex);
                int totalpage = 0;
                word = (Request.QueryString["word"] == null) ? "" : Request.QueryString["word"];
                // Single quotes are doubled because word is concatenated into SQL filter text
                // below.
                word = word.Replace("'", "''");
                string strcol = "/search.aspx?page={0}&gid=" + sysModelId + "&word=" + HttpUtility.UrlEncode(word);
                if (currPageIndex < 1)
                {
                    currPageIndex = 1;
                }
                if (sysModelId == 0)
                {
                    // Here totalpage receives a record count, and that same value is passed as
                    // recordcount below; User.GetList gets no page size or index.
                    totalpage = QuareNor.Cms.BLL.User.GetCount(" and " + WebConfig.GetUserField("username") + " like '%" + word + "%'");
                    rList = QuareNor.Cms.BLL.User.GetList(" and " + WebConfig.GetUserField("username") + " like '%" + word + "%'");
                }
                else
                {
                    Article Mgr = new Article();
                    // If the model id does not exist, rList stays null and totalpage stays 0, so
                    // the pager string is empty.
                    if (new SysModel().Exists(sysModelId))
                    {
                        rList = Mgr.GetList(sysModelId, pageSize, currPageIndex, " and title like '%" + word + "%'", "id desc", out totalpage);
                    }
                }
                string pageStr = (rList == null) ? "" : Pager.Pagination(totalpage, pageSize, currPageIndex, strcol, "<a class=\"page-start\" href=\"{0}\">首页</a>", "<a class=\"page-prev\" href=\"{0}\">上一页</a>", "<a class=\"page-next\" href=\"{0}\">下一页</a>", "<a class=\"page-end\" href=\"{0}\">末页</a>", "<span class=\"page-cur\">{0}</span>", "<span class=\"page-break\">{0}</span>", "<span class=\"page-break\" title=\"已经是第一页了\">首页</span><span  class=\"page-break\" title=\"已经是第一页了\">上一页</span>", "<span class=\"page-break\" title=\"已经是最后一页了\">下一页</span><span  class=\"page-break\" title=\"已经是最后一页了\">末页</span>", true, true);

                AssignData("gid", sysModelId);
                AssignData("word", HttpUtility.HtmlEncode(word));
                AssignData("recordcount", totalpage);
                AssignData("pagestr", rList != null && rList.Rows.Count > 0 ? pageStr : "");
            }
        }

        private string HighlightWord(string text, string reWord)
        {
            // Plain String.Replace, so matching is case-sensitive and every occurrence is wrapped:
            // for word "cms", the text "CMS cms" becomes "CMS <span class='sea_key'>cms</span>".
            return String.IsNullOrEmpty(word) ? text : text.Replace(word, reWord);
        }

        protected string GetRecordList(string fpath)
        {
            if (rList != null)
            {
                SysModelInfo sysmodel = SysModel.GetSysModelInfoFromDictionary(sysModelId);
                // The model lookup gives null for the user search, so sysModelId 0 is let through
                // explicitly; the user case never reads sysmodel.
                if (sysmodel != null || sysModelId == 0)
                {
                    StringBuilder sb = new StringBuilder();

                    // The fragment is a format string. User rows fill {0} link, {1} username and
                    // {2} picture field; article rows fill {0} link, {1} highlighted title, {2}
                    // add time and {3} description or "...".
                    string content = DataHelper.GetCacheFile(fpath);

                    int num = rList.Rows.Count;
                    bool hasCreatePath = rList.Columns.Contains("create_path");
                    bool hasDescription = rList.Columns.Contains("description");
                    string reWord = "<span class='sea_key'>" + HttpUtility.HtmlEncode(word) + "</span>";
                    string href = WebConfig.SiteUrl;
                    for (int i = 0; i < num; i++)
                    {
                        DataRow dr = rList.Rows[i];
                        string str = "";
                        string username;
                        // Only ids 0 to 3 produce output; rows for any other model are skipped,
                        // which returns an empty string instead of the not-found message.
                        switch (sysModelId)
                        {
                            case 0:
                                username = dr[WebConfig.GetUserField("username")].ToString();
                                str = href + "/ucenter/info.aspx?uid=" + username;
                                sb.Append(String.Format(content, str, username, dr[WebConfig.GetUserField("pic")].ToString()));
                                break;
                            case 1:
                                // With a create_path column, the link is SiteUrl plus the static
                                // path, pagename and extname. Otherwise the model's
                                // dyn_article_path gets the row id: a pattern "/a.aspx?id={0}"
                                // with id 42 gives SiteUrl + "/a.aspx?id=42".
                                str = hasCreatePath ? href + dr["create_path"].ToString() + dr["pagename"].ToString() + dr["extname"].ToString() : href + String.Format(sysmodel.dyn_article_path, dr["id"].ToString());
                                sb.Append(String.Format(content, str, HighlightWord(dr["title"].ToString(), reWord), dr["addtime"].ToString(), hasDescription ? (dr["description"].ToString() != "" ? HighlightWord(dr["description"].ToString(), reWord) : "...") : "..."));
                                break;
                            case 2:
                                str = href + String.Format(sysmodel.dyn_article_path, dr["id"].ToString());
                                sb.Append(String.Format(content, str, HighlightWord(dr["title"].ToString(), reWord), dr["addtime"].ToString(), hasDescription ? (dr["description"].ToString() != "" ? HighlightWord(dr["description"].ToString(), reWord) : "...") : "..."));
                                break;
                            case 3:
                                str = href + String.Format(sysmodel.dyn_article_path, dr["id"].ToString());
                                sb.Append(String.Format(content, str, HighlightWord(dr["title"].ToString(), reWord), dr["addtime"].ToString(), hasDescription ? (dr["description"].ToString() != "" ? HighlightWord(dr["description"].ToString(), reWord) : "...") : "..."));
                                break;
                        }
                    }

                    return sb.ToString();
                }
            }
            // Reached when rList is null or the model is not found; an empty DataTable yields an
            // empty string instead.
            return "抱歉，没找到任何内容！";
        }
}
}
