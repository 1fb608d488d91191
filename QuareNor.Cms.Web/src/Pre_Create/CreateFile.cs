/*
 * Builds the admin page that lists every channel as a tree, with its article count and links for
 * generating static or dynamic pages. Page_Load checks rights and, on first load, drops the cached
 * counts when the retotal query value is positive. BindData then fills the template and count
 * dictionaries and binds the channel table to the repeater. rptMenuList_ItemDataBound runs once
 * per row and reads both dictionaries, so they must be filled before DataBind. Each generation
 * link opens a dialog on CreateFilePrompt.aspx with the channel id and a page type.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Common;
using System.Text;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public class CreateFile : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater rptMenuList;

        #region 变量
        private Article bllArticle = new Article();
        private Templet bllTemplet = new Templet();
        private Channel bllChannel = new Channel();
        /// <summary>
        /// Maps a channel id to that channel's template category string; filled by BindData and
        /// read per row to decide which generation links appear.
        /// </summary>
        private Dictionary<string, string> tmpList = null;
        /// <summary>
        /// Maps a channel id, as a string, to its article count; taken from the cache when present
        /// so the counts are not recomputed on every load.
        /// </summary>
        private Dictionary<string, int> ctList = null;
        /// <summary>
        /// Parsed from the retotal query value; a missing or unparsable value leaves it at 0, so
        /// the cached counts are kept.
        /// </summary>
        private int reTotal = 0;
        /// <summary>
        /// Cache key under which ctList is stored between requests.
        /// </summary>
        private readonly string article_dictionary = "@article_file_count_dictionary";
        #endregion



        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                int.TryParse(Request.QueryString["retotal"], out reTotal);
                if (reTotal > 0)
                {
                    // Removing the entry makes BindData recount the articles of every channel.
                    DataCache.Remove(article_dictionary);
                }
                BindData();
            }
        }

        /// <summary>
        /// Loads the template map and the ordered channel table, takes the article counts from the
        /// cache or runs one count per channel and caches the result, then binds the repeater.
        /// </summary>
        private void BindData()
        {
            tmpList = bllTemplet.GetHasTempletDictionary();
            DataTable dt = bllChannel.GetOrderList("");
            object str = DataCache.GetCache(article_dictionary);
            if (str == null)
            {
                ctList = new Dictionary<string, int>();
                int sy_id = 0;
                foreach (DataRow row in dt.Rows)
                {
                    sy_id = int.Parse(row["id"].ToString());
                    // The channel id is the dictionary key, so a duplicate id in the table would
                    // make Add throw.
                    ctList.Add(sy_id.ToString(), bllArticle.GetCount(Channel.GetSysModelId(sy_id), "and channel_id=" + sy_id));
                }
                DataCache.SetCache(article_dictionary, ctList);
            }
            else
            {
                ctList = (Dictionary<string, int>)str;
            }

            rptMenuList.DataSource = dt.DefaultView;
            rptMenuList.DataBind();
        }

        protected void rptMenuList_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litFirst = (Literal)e.Item.FindControl("litFirst");
                Label labName = (Label)e.Item.FindControl("labName");
                Literal litArtCount = (Literal)e.Item.FindControl("litArtCount");
                Literal litExec = (Literal)e.Item.FindControl("litExec");
                HiddenField hidChannelId = (HiddenField)e.Item.FindControl("hidChannelId");

                string cssStyle = "<span style=\" width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                string folderExp = "<img src=../images/openfolder.gif align=absmiddle />";
                string folderCol = "<img src=../images/folder.gif align=absmiddle />";
                string fileT = "<img src=../images/t.gif align=absmiddle />";
                string fileF = "<img src=../images/file.gif align=absmiddle />";
                string fileExp = "<img src=../images/fopenfolder.gif align=absmiddle />";

                DataRowView drv = (DataRowView)e.Item.DataItem;

                // no_list_len is the channel's depth; 1 marks a top-level row, shown bold with an
                // open-folder icon, or a file-style icon for a single-page channel.
                int no_list_len = int.Parse(drv["no_list_len"].ToString());
                if (no_list_len == 1)
                {
                    labName.Font.Bold = true;
                    //单页
                    if (drv["is_single"].ToString() == "1")
                    {
                        litFirst.Text = fileExp;
                    }
                    else
                    {
                        litFirst.Text = folderExp;
                    }
                }
                else
                {
                    //单页
                    if (drv["is_single"].ToString() == "1")
                    {
                        // Deeper rows get a right-aligned span 20 pixels wide per level, holding
                        // the branch icon and the file or folder icon; depth 3 gives a width of
                        // 60px.
                        litFirst.Text = string.Format(cssStyle, no_list_len * 20, fileT, fileF);
                    }
                    else
                    {
                        litFirst.Text = string.Format(cssStyle, no_list_len * 20, fileT, folderCol);
                    }
                }
                // The title is JavaScript-string encoded and then attribute encoded because it
                // sits inside a quoted argument of an onclick attribute.
                string str = HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(drv["title"].ToString()));
                int articleCount = 0;
                // A channel missing from the count map keeps articleCount at 0.
                ctList.TryGetValue(drv["id"].ToString(), out articleCount);
                string templetCateList = "empty";
                StringBuilder builderLog = new StringBuilder();
                // On a miss TryGetValue sets templetCateList to null, overwriting its initial
                // value, and no links are built.
                if (tmpList.TryGetValue(drv["id"].ToString(), out templetCateList))
                {
                    // The static links (content, aggregate, list) are offered only when the
                    // channel allows static generation; otherwise a plain disabled notice is added
                    // instead.
                    if (drv["is_create_static"].ToString() == "1")
                    {
                        // The content-page link is skipped for single-page channels.
                        if (drv["is_single"].ToString() != "1")
                        {
                            // Each link is added only when IndexOf of the page-type number in the
                            // template string is greater than zero.
                            builderLog.Append(templetCateList.IndexOf(((int)PageType.Show).ToString()) <= 0 ? "" : "<a href=\"#\" onclick=\"OpenDialog('" + str + "内容页','CreateFilePrompt.aspx?cid=" + hidChannelId.Value + "&type=show');\" >内容</a> | ");
                        }
                        builderLog.Append(templetCateList.IndexOf(((int)PageType.Index).ToString()) <= 0 ? "" : "<a href=\"#\" onclick=\"OpenDialog('" + str + "聚合页','CreateFilePrompt.aspx?cid=" + hidChannelId.Value + "&type=index');\" >聚合</a> | ");
                        builderLog.Append(templetCateList.IndexOf(((int)PageType.List).ToString()) <= 0 ? "" : "<a href=\"#\" onclick=\"OpenDialog('" + str + "列表页','CreateFilePrompt.aspx?cid=" + hidChannelId.Value + "&type=list');\" >列表</a> | ");
                    }
                    else
                    {
                        builderLog.Append("禁用静态 | ");
                    }
                    // The dynamic-page link does not depend on the static flag.
                    builderLog.Append(templetCateList.IndexOf(((int)PageType.Aspx).ToString()) <= 0 ? "" : "<a href=\"#\" onclick=\"OpenDialog('" + str + "动态页','CreateFilePrompt.aspx?cid=" + hidChannelId.Value + "&type=aspx');\" >动态</a> | ");
                }
                // Strips the trailing " | " separator, so "内容 | 列表 | " becomes "内容 | 列表".
                string showString = builderLog.ToString().TrimEnd(' ').TrimEnd('|').TrimEnd(' ');
                // When the channel has articles, an empty link list is shown as the red notice
                // that no template is bound.
                if (articleCount > 0)
                {
                    showString = showString != "" ? showString : "<font style=\"color:red;\">(未绑定模板文件)</font>";
                }
                else
                {
                    // Without articles, the links are still shown unless the template string is
                    // exactly "empty", which shows the no-generation-needed text; an empty link
                    // list again gives the red notice.
                    showString = showString != "" ? (templetCateList != "empty" ? showString : "无需生成") : "<font style=\"color:red;\">(未绑定模板文件)</font>";
                }
                litExec.Text = showString;
                // Positive counts are highlighted and zero is shown plain.
                litArtCount.Text = (articleCount > 0 ? "<span style='color:#ffaa25; font-weight:bold;'>" + articleCount.ToString() + "</span>" : articleCount.ToString());
            }
        }
    }
}
