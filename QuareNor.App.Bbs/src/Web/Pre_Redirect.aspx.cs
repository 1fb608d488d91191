/*
 * Turns forum navigation shortcuts into redirects to thread pages of the form
 * thread-{topic}-{page}.aspx. On the first request, Page_Load stops with an error when the forum
 * is closed and takes the reply page size from the settings. It then dispatches on goto to the
 * previous, next, last-reply or specific-reply handler, and an unknown goto shows a not-found
 * error linking to the index. When a handler finds no target, it goes back to the referring page,
 * or shows that same error if there is no referrer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.App.Bbs.BLL;
using QuareNor.App.Bbs.Model;
using QuareNor.App.Bbs;

namespace QuareNor.App.Bbs.Web
{
    public class Pre_Redirect : System.Web.UI.Page
    {
        /// <summary>
        /// This default is used only until Page_Load copies reply_pagesize. Every page number
        /// computed below divides by it.
        /// </summary>
        int replyPageSize = 5;
        BbsInfo bbsModel = null;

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
                else
                {
                    this.replyPageSize = this.bbsModel.reply_pagesize;
                }
                string urltype = Request.QueryString["goto"] == null ? "" : Request.QueryString["goto"];
                switch (urltype)
                {
                    case "lastpost"://最后回复
                        GoToLastThread();
                        return;
                    case "prevpage"://上一个主题
                        GoToPrevThread();
                        return;
                    case "nextpage"://下一个主题
                        GoToNextThread();
                        return;
                    case "currpost"://本帖
                        GoToCurrThread();
                        return;
                    default:
                        PageHelper.ShowError(this.Context, "您要查找的帖子不存在或已删除 :)", "您要查找的帖子不存在或已删除，", BbsConfig.indexPath + "/" + this.bbsModel.index_file);
                        return;
                }
            }
        }

        /// <summary>
        /// 上一个主题
        /// </summary>
        private void GoToPrevThread()
        {
            int fid = 0;
            int cid = 0;
            int tid = 0;
            int.TryParse(Request.QueryString["fid"], out fid);
            int.TryParse(Request.QueryString["cid"], out cid);

            // Both fid and cid must be positive. Otherwise tid stays 0 and the fallback below
            // runs.
            if (cid > 0 && fid > 0)
            {
                // GetSingle takes the first row, so with descending order this is the largest
                // topic id below fid in section cid. For topics 7, 9 and 12 with fid 10, the
                // result is 9.
                object tidObj = new QuareNor.App.Bbs.BLL.Topic().GetSingle("id", " and id<" + fid + " and [section_id]=" + cid + " order by id desc");
                tid = tidObj != null ? int.Parse(tidObj.ToString()) : 0;
            }

            if (!(tid > 0))
            {
                Uri uri = Request.UrlReferrer;
                if (uri != null)
                {
                    // Response.Redirect with one argument ends the response, so the return below
                    // only matters on the error-page path.
                    Response.Redirect(uri.ToString());
                }
                else
                {
                    PageHelper.ShowError(this.Context, "您要查找的帖子不存在或已删除 :)", "您要查找的帖子不存在或已删除，", BbsConfig.indexPath + "/" + this.bbsModel.index_file);
                }
                return;
            }

            Response.Redirect(string.Format("./thread-{0}-1.aspx", tid));
        }

        /// <summary>
        /// 下一个主题
        /// </summary>
        private void GoToNextThread()
        {
            int fid = 0;
            int cid = 0;
            int tid = 0;
            int.TryParse(Request.QueryString["fid"], out fid);
            int.TryParse(Request.QueryString["cid"], out cid);

            if (cid > 0 && fid > 0)
            {
                // Ascending order makes this the smallest id above fid in the same section, which
                // is 12 in the example above.
                object tidObj = new QuareNor.App.Bbs.BLL.Topic().GetSingle("id", " and id>" + fid + " and [section_id]=" + cid + " order by id asc");
                tid = tidObj != null ? int.Parse(tidObj.ToString()) : 0;
            }

            if (!(tid > 0))
            {
                Uri uri = Request.UrlReferrer;
                if (uri != null)
                {
                    Response.Redirect(uri.ToString());
                }
                else
                {
                    PageHelper.ShowError(this.Context, "您要查找的帖子不存在或已删除 :)", "您要查找的帖子不存在或已删除，", BbsConfig.indexPath + "/" + this.bbsModel.index_file);
                }
                return;
            }

            Response.Redirect(string.Format("./thread-{0}-1.aspx", tid));
        }

        /// <summary>
        /// 最后回复
        /// </summary>
        private void GoToLastThread()
        {
            int fid = 0;
            int replys = 0;
            int pages = 0;
            int.TryParse(Request.QueryString["fid"], out fid);
            // A fid with no matching topic row gives a null count, which is read as 0 replies and
            // page 1.
            if (!(fid > 0))
            {
                Uri uri = Request.UrlReferrer;
                if (uri != null)
                {
                    Response.Redirect(uri.ToString());
                }
                else
                {
                    PageHelper.ShowError(this.Context, "您要查找的帖子不存在或已删除 :)", "您要查找的帖子不存在或已删除，", BbsConfig.indexPath + "/" + this.bbsModel.index_file);
                }
                return;
            }

            // When torid is present, it is appended as a #fragment so the browser scrolls to that
            // anchor on the thread page.
            string bqkFlag = Request.QueryString["torid"] == null ? "" : "#" + Request.QueryString["torid"];

            object countObj = new QuareNor.App.Bbs.BLL.Topic().GetSingle("reply_count", " and id=" + fid);
            string strCountObj = countObj != null ? countObj.ToString() : "0";
            int.TryParse(strCountObj, out replys);
            // Ceiling division with a floor of 1. With page size 5, 11 replies give 2 plus 1, so
            // page 3. 10 replies give page 2, and 0 replies give page 1.
            pages = replys / replyPageSize;
            pages = replys % replyPageSize != 0 ? pages + 1 : pages;
            pages = pages == 0 ? 1 : pages;
            Response.Redirect(string.Format("./thread-{0}-{1}.aspx{2}", fid, pages, bqkFlag));
        }

        /// <summary>
        /// 查找本帖楼层
        /// </summary>
        private void GoToCurrThread()
        {
            int fid = 0;
            int postID = 0;
            int replys = 0;
            int pages = 0;
            int.TryParse(Request.QueryString["fid"], out fid);
            int.TryParse(Request.QueryString["rid"], out postID);
            // Only rid is checked here. fid goes into the count filter as parsed, which is 0 when
            // it is missing.
            if (!(postID > 0))
            {
                Uri uri = Request.UrlReferrer;
                if (uri != null)
                {
                    Response.Redirect(uri.ToString());
                }
                else
                {
                    PageHelper.ShowError(this.Context, "您要查找的帖子不存在或已删除 :)", "您要查找的帖子不存在或已删除，", BbsConfig.indexPath + "/" + this.bbsModel.index_file);
                }
                return;
            }

            QuareNor.App.Bbs.BLL.Reply bll = new QuareNor.App.Bbs.BLL.Reply();
            // Counting the topic's replies whose id is at most rid gives the reply's position,
            // provided ids rise in posting order. The 6th reply with page size 5 lands on page 2.
            replys = bll.GetCount("and topic_id=" + fid + " and [id] <=" + postID);
            string bqkFlag = Request.QueryString["torid"] == null ? "" : "#" + Request.QueryString["torid"];

            pages = replys / replyPageSize;
            pages = replys % replyPageSize != 0 ? pages + 1 : pages;
            pages = pages == 0 ? 1 : pages;
            Response.Redirect(string.Format("./thread-{0}-{1}.aspx{2}", fid, pages, bqkFlag));
        }
    }
}
