/*
 * Generates output files for the CMS from bound templates, driven by the query string of a request
 * that runs inside a frame of a parent page. Page_Load reads cid and type into the channelId and
 * type fields, then dispatches. A positive cid runs a single-channel generator (index, show, list,
 * aspx); otherwise a batch generator runs across every channel (indexs, shows, lists, aspxs). Each
 * generator reads template or content rows, fills a FileBuilder per file and calls
 * PageBuilder.CreateStatic, treating any non-empty return as an error text. While looping,
 * generators stream script chunks that redraw the parent's loading element as a progress bar, and
 * Page_Load finally writes the returned summary into that same element, replacing the bar.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public partial class CreateFileAjax : AdminPager
    {
        /// <summary>
        /// Business-layer objects shared by all generator methods of this page instance; each
        /// request gets a fresh page, so nothing here is shared between requests.
        /// </summary>
        private Templet bllTemplet = new Templet();
        private Article bllArticle = new Article();
        private Channel bllChannel = new Channel();

        /// <summary>
        /// Set only by Page_Load from the cid query value; the single-channel generators read it,
        /// so they depend on Page_Load having run first, while the batch generators ignore it and
        /// pass -1 to template lookups instead.
        /// </summary>
        private int channelId = 0;
        /// <summary>
        /// Holds the trimmed type query value, or an empty string when it is absent, so the switch
        /// below never sees null.
        /// </summary>
        private string type = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before any query value is read, so no generator is reached without this
            // inherited check being called first.
            CheckPower();
            // TryParse leaves channelId at 0 when cid is missing or not numeric, which sends the
            // request into the batch branch rather than failing.
            int.TryParse(Request.QueryString["cid"], out channelId);
            type = Request.QueryString["type"] == null ? "" : Request.QueryString["type"].Trim();

            string message = "";
            // Generation happens only on the first GET of the page; a postback does nothing and
            // writes no output.
            if (!base.IsPostBack)
            {
                //执行
                if (channelId > 0)
                {
                    // Only the single-file type names are accepted here; a batch name such as
                    // "shows" with a positive cid falls to the default message.
                    switch (type)
                    {
                        case "index":
                            message = this.CreateIndex();
                            break;
                        case "show":
                            message = CreateShow();
                            break;
                        case "list":
                            message = CreateList();
                            break;
                        case "aspx":
                            message = CreateAspx();
                            break;
                        default:
                            message = "生成静态文件类型未指定①";
                            break;
                    }
                    // The summary is placed between double quotes inside a script, so the texts
                    // that come from exceptions are first passed through SwapErrorString to keep
                    // that literal intact; this write replaces whatever progress bar the generator
                    // last drew.
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"" + message + "\";</script>");
                    // Flushing sends the final script at once instead of holding it until the
                    // response ends.
                    Response.Flush();
                }
                else
                {
                    //for批量
                    switch (type)
                    {
                        // Batch names end in "s" and are reached only when cid is absent, zero or
                        // unparsable, for example a request with type=lists and no cid.
                        case "shows":
                            message = this.CreateShows();
                            break;
                        case "indexs":
                            message = CreateIndexs();
                            break;
                        case "lists":
                            message = CreateLists();
                            break;
                        case "aspxs":
                            message = CreateAspxs();
                            break;

                        default:
                            message = "生成静态文件类型未指定②";
                            break;
                    }
                    // Same final write as the single-channel branch, so the parent element ends
                    // with the batch summary.
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"" + message + "\";</script>");
                    Response.Flush();
                }
                //把生成提示写入界面
                
            }
        }

        /// <summary>
        /// Generates every index-type template bound to channelId and returns either a success
        /// count or the error texts joined by line breaks.
        /// </summary>
        public string CreateIndex()
        {
            // Called before any lookup, so the inherited read-only check comes first in every
            // generator.
            CheckReadOnly();

            StringBuilder sbResponse = new StringBuilder();
            try
            {
                // Template rows for this channel and page type; each row supplies the create path,
                // template path, file name and extension of one output file.
                DataTable dtTemplet = bllTemplet.GetList(channelId, (int)PageType.Index, 1);
                if (dtTemplet.Rows.Count == 0)
                {
                    // An early return skips the channel lookup and writes no progress.
                    return "模板中没有绑定聚合页类型的文件！";
                }

                ChannelInfo channelInfo = bllChannel.GetChannelInfo(channelId);
                // The channel's own static-generation flag is checked only after templates are
                // found, so a channel with no templates reports the template message even when it
                // is not static.
                if (!channelInfo.is_create_static)
                {
                    return "该栏目没有设置生成静态文件！";
                }

                int iChangeId = 0;
                int iErrorNumber = 0;

                // Row count used as the denominator of the progress percentage; it is at least 1
                // here because empty tables returned above.
                int total=dtTemplet.Rows.Count;
                foreach (DataRow dt in dtTemplet.Rows)
                {
                    iChangeId ++;
                    // Converting both to double avoids integer division, which would give 0 for
                    // every row but the last; example: row 3 of 8 gives 0.375.
                    double result = Convert.ToDouble(iChangeId) / Convert.ToDouble(total);
                    // The cast truncates, so 0.375 becomes 37 and only the last row reaches 100.
                    int i = (int)(result * 100);

                    // A new builder per row, so no property carries over from the previous file.
                    FileBuilder fileBuilder = new FileBuilder();
                    fileBuilder.ChannelId = channelId;
                    fileBuilder.FileCreatePath = dt["file_create_path"].ToString();
                    fileBuilder.FilePath = dt["file_path"].ToString();
                    fileBuilder.FileName = dt["file_name"].ToString();
                    fileBuilder.FileExtName = dt["file_ext_name"].ToString();
                    // The zip flag comes from the channel, so every file of the channel shares the
                    // same setting.
                    fileBuilder.IsZipFile = channelInfo.is_ziphtml;

                    // An empty string means success; any other text is taken as that file's error
                    // and collected below.
                    string strResponse = PageBuilder.CreateStatic(fileBuilder, (int)PageType.Index);

                    if (strResponse != "")
                    {
                        sbResponse.Append(strResponse + "<br />");
                        iErrorNumber ++;
                    }
                    // Bar width is twice the percentage, so it spans 0 to 200 pixels; example: 37
                    // percent draws a 74-pixel inner box. Each write replaces the previous bar in
                    // the parent page.
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (i * 2) + "px;'></div></div><div class='dbox'><label>进度：" + i + "%</label><span>正在生成...</span></div>\";</script>\n");
                    // Flushing after each file lets the parent see progress while the loop is
                    // still running.
                    Response.Flush();
                }
                // The success text is added only when no file reported an error; otherwise the
                // joined error texts are the whole result.
                if (sbResponse.ToString() == "")
                {
                    sbResponse.Append("生成页面成功，共生成" + total.ToString() + "个文件！");
                }
            }
            catch (Exception ex)
            {
                
                // Exception text and stack trace are made fit for the script literal before being
                // returned to Page_Load.
                sbResponse.Append(SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace));
            }

            return sbResponse.ToString();
        }
        /// <summary>
        /// Same flow as CreateIndex for list-type templates of channelId: templates, then the
        /// static flag, then one file per template row.
        /// </summary>
        public string CreateList()
        {
            CheckReadOnly();

            StringBuilder sbResponse = new StringBuilder();
            try
            {
                // Template rows of list type for this channel only.
                DataTable dtTemplet = bllTemplet.GetList(channelId, (int)PageType.List, 1);
                if (dtTemplet.Rows.Count == 0)
                {
                    return "模板中没有绑定列表页类型的文件！";
                }

                ChannelInfo channelInfo = bllChannel.GetChannelInfo(channelId);
                if (!channelInfo.is_create_static)
                {
                    return "该栏目没有设置生成静态文件！";
                }


                int iChangeId = 0;
                int iErrorNumber = 0;

                // Denominator for progress; never zero past the empty-table return.
                int countAll=dtTemplet.Rows.Count;

                foreach (DataRow dt in dtTemplet.Rows)
                {
                    iChangeId++;
                    double result = Convert.ToDouble(iChangeId) / Convert.ToDouble(countAll);
                    int i = (int)(result * 100);

                    FileBuilder fileBuilder = new FileBuilder();
                    fileBuilder.ChannelId = channelId;
                    fileBuilder.FileCreatePath = dt["file_create_path"].ToString();
                    fileBuilder.FilePath = dt["file_path"].ToString();
                    fileBuilder.FileName = dt["file_name"].ToString();
                    fileBuilder.FileExtName = dt["file_ext_name"].ToString();
                    fileBuilder.IsZipFile = channelInfo.is_ziphtml;

                    // Non-empty text from the builder counts as a failed file.
                    string strResponse = PageBuilder.CreateStatic(fileBuilder, (int)PageType.List);

                    if (strResponse != "")
                    {
                        sbResponse.Append(strResponse + "<br />");
                        iErrorNumber ++;
                    }
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (i * 2) + "px;'></div></div><div class='dbox'><label>进度：" + i + "%</label><span>正在生成...</span></div>\";</script>\n");
                    Response.Flush();
                

                }
                // Success text only when every file returned an empty string.
                if (sbResponse.ToString() == "")
                {
                    sbResponse.Append("生成页面成功，共生成" + countAll.ToString() + "个文件！");
                }
            }
            catch (Exception ex)
            {
                // Unlike CreateIndex, the exception text has no leading prefix, just message and
                // stack trace.
                sbResponse.Append(SwapErrorString(ex.Message + ex.StackTrace));
            }

            return sbResponse.ToString();
        }

        /// <summary>
        /// 栏目的内容页
        /// </summary>
        public string CreateShow()
        {
            // Generates one file per content record of channelId whose id falls in the range given
            // by idstart and idend, then reports how many were written and skipped.
            CheckReadOnly();

            string message = "";
            try
            {
                ChannelInfo channelInfo = bllChannel.GetChannelInfo(channelId);
                // Single-page channels are rejected before the static flag is checked.
                if (channelInfo.is_single)
                {
                    return "该栏目已设置成单页生成！";
                }
                if (!channelInfo.is_create_static)
                {
                    return "该栏目没有设置生成静态文件！";
                }

                // Both bounds are trimmed and passed through DataHelper.SqlFilter; a missing value
                // becomes an empty string and causes the early return below.
                string idstart = (Request.QueryString["idstart"] == null ? "" : DataHelper.SqlFilter(Request.QueryString["idstart"].Trim()));
                string idend = (Request.QueryString["idend"] == null ? "" : DataHelper.SqlFilter(Request.QueryString["idend"].Trim()));
                if (idstart.Trim() == "" || idend.Trim() == "")
                {
                    return "请设置开始ID和结束ID";
                }


                // int.Parse throws on non-numeric bounds, which lands in the catch and is returned
                // as an error text; the system model id for the channel is looked up first and
                // passed along with the range.
                DataTable dtContent = bllArticle.GetCreateList(QuareNor.Cms.BLL.Channel.GetSysModelId(channelId), channelId, int.Parse(idstart), int.Parse(idend));
                int iChangeId = 0;
                int iErrorNumber = 0;
                // Total rows fetched, used both as the progress denominator and as the base of the
                // written count.
                int total = dtContent.Rows.Count;
                StringBuilder sbError = new StringBuilder();
                // One builder is reused for every row; each property below is reassigned per row,
                // and the zip flag is set once for the whole channel.
                FileBuilder fileBuilder = new FileBuilder();
                fileBuilder.IsZipFile = channelInfo.is_ziphtml;

                if (dtContent.Rows.Count>0)
                {
                    // First record id, kept fixed so the progress text shows the range from the
                    // first row to the current one.
                    string iFirstID=dtContent.Rows[0]["id"].ToString();
                    // Holds only the first error of the run; later failures are counted but not
                    // appended to sbError.
                    string logmessage = "";
                    foreach (DataRow dr in dtContent.Rows)
                    {
                        iChangeId++;
                        double result = Convert.ToDouble(iChangeId) / Convert.ToDouble(total);
                        int i = (int)(result * 100);
                        // A row with no template path is counted as a failure and no progress is
                        // written for it.
                        if (dr["templetfile"].ToString().Trim() == "")
                        {
                            if (logmessage == "")
                            {
                                logmessage = "栏目ID:" + channelId + "内容ID:" + dr["id"].ToString() + "的数据模板路径为空！";
                                sbError.Append("<br>" + logmessage);
                            }
                            iErrorNumber++;
                        }
                        else
                        {
                            // Current record id, shown as the upper end of the range in the
                            // progress text.
                            string iLastID = dr["id"].ToString();
                            fileBuilder.FilePath = dr["templetfile"].ToString();
                            fileBuilder.ChannelId = channelId;
                            // int.Parse of the id column; a value that is not an integer throws
                            // and ends the whole run through the catch.
                            fileBuilder.IdValue = int.Parse(dr["id"].ToString());
                            fileBuilder.FileCreatePath = dr["create_path"].ToString();
                            fileBuilder.FileName = dr["pagename"].ToString();
                            fileBuilder.FileExtName = dr["extname"].ToString();

                            // The message variable is reused for the builder's per-file result and
                            // is overwritten with the summary after the loop.
                            message = PageBuilder.CreateStatic(fileBuilder, (int)PageType.Show);
                            if (message != "")
                            {
                                if (logmessage == "")
                                {
                                    logmessage = message;
                                    sbError.Append("<br>" + message);
                                }
                                iErrorNumber++;
                            }
                            // Progress width is twice the percentage as in the other generators,
                            // with the id range in place of the generic text.
                            Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (i * 2) + "px;'></div></div><div class='dbox'><label>进度：" + i + "%</label><span>ID范围："+iFirstID+"-"+iLastID+"</span></div>\";</script>\n");
                            Response.Flush();
                        }
                    }
                }
                else
                {
                    sbError.Append("<br>数据库中没有要生成的数据！");
                }
                // Example: 10 rows with 2 failures gives a message that 8 were written and 2 were
                // not, followed by the first error only.
                if (iErrorNumber != 0)
                {
                    message = "已生成" + (total - iErrorNumber) + "个文件，未生成" + iErrorNumber + "个文件" + sbError.ToString();
                }
                else
                {
                    // Reached when no row failed; the count is every fetched row.
                    message = "生成页面成功，共生成" + total.ToString() + "个文件！";
                }

            }
            catch (Exception ex)
            {
                // Any thrown error, including a bad id range, replaces the whole summary.
                message = SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }

            return message;
        }
        /// <summary>
        /// 动态页
        /// </summary>
        public string CreateAspx()
        {
            // Generates every dynamic-page template of channelId; unlike the index and list
            // generators it does not check the channel's static flag, only its zip flag.
            CheckReadOnly();

            StringBuilder sbResponse = new StringBuilder();
            try
            {
                // Template rows of dynamic-page type for this channel.
                DataTable dtTemplet = bllTemplet.GetList(channelId, (int)PageType.Aspx, 1);
                if (dtTemplet.Rows.Count == 0)
                {
                    return "模板中没有绑定动态页类型的文件！";
                }

                // Used only for the zip flag here.
                ChannelInfo channelInfo = bllChannel.GetChannelInfo(channelId);

                int iChangeId = 0;
                int iErrorNumber = 0;

                // Denominator for the progress percentage, never zero past the early return.
                int counAll=dtTemplet.Rows.Count;
                foreach (DataRow dt in dtTemplet.Rows)
                {
                    iChangeId++;
                    double result = Convert.ToDouble(iChangeId) / Convert.ToDouble(counAll);
                    int i = (int)(result * 100);

                    // These trimmed copies are not read; the builder below takes the untrimmed
                    // column values.
                    string file_create_path = dt["file_create_path"].ToString().Trim();
                    string file_path = dt["file_path"].ToString().Trim();
                    FileBuilder fileBuilder = new FileBuilder();
                    fileBuilder.ChannelId = channelId;
                    fileBuilder.FileCreatePath = dt["file_create_path"].ToString();
                    fileBuilder.FilePath = dt["file_path"].ToString();
                    fileBuilder.FileName = dt["file_name"].ToString();
                    fileBuilder.FileExtName = dt["file_ext_name"].ToString();
                    fileBuilder.IsZipFile = channelInfo.is_ziphtml;

                    // Empty return means the file was written; anything else is collected as an
                    // error.
                    string strResponse = PageBuilder.CreateStatic(fileBuilder, (int)PageType.Aspx);

                    if (strResponse != "")
                    {
                        sbResponse.Append(strResponse + "<br />");
                        iErrorNumber++;
                    }
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (i * 2) + "px;'></div></div><div class='dbox'><label>进度：" + i + "%</label><span>正在生成...</span></div>\";</script>\n");
                    Response.Flush();

                }
                // Success text is added only when no file reported an error.
                if (sbResponse.ToString() == "")
                {
                    sbResponse.Append("生成页面成功，共生成" + counAll.ToString() + "个文件！");
                }
            }
            catch (Exception ex)
            {
                // Exception text without a prefix, as in CreateList.
                sbResponse.Append(SwapErrorString(ex.Message + ex.StackTrace));
            }

            return sbResponse.ToString();
        }
        /// <summary>
        /// 生成所有栏目的内容页
        /// </summary>
        public string CreateShows()
        {
            // Generates content pages for every channel: each content-type template row names a
            // channel, and every content record of that channel is written with that row's path,
            // name and extension.
            CheckReadOnly();

            string message = "";
            try
            {
                
                // Passing -1 fetches templates across all channels rather than one.
                DataTable dt_t = bllTemplet.GetList(-1, (int)PageType.Show, 1);
                // Full channel table, searched per template row to read that channel's flags.
                DataTable dt_c = (new Channel()).GetOrderList("");
                // The channel table is fetched before this check, so it is loaded even when no
                // templates exist.
                if(dt_t.Rows.Count==0){ return "模板中没有绑定内容页类型的文件！"; }

                StringBuilder sbError = new StringBuilder();

                int iChangeId = 0;
                // Denominator counts every template row, including ones skipped below for a
                // missing channel or flags.
                int totalTask = dt_t.Rows.Count;
                // Counts content records across all channels and is the base of the written count
                // in the summary.
                int iTotalCount=0;
                int error=0;
                // One builder shared by all channels and records; every property used is
                // reassigned per record.
                QuareNor.Cms.Utility.FileBuilder fileBuilder = new QuareNor.Cms.Utility.FileBuilder();
                foreach (DataRow dr in dt_t.Rows)
                {
                    // int.Parse throws if channel_id is not an integer, which ends the whole batch
                    // through the catch.
                    int iChannelId = int.Parse(dr["channel_id"].ToString());
                    // DataTable.Select filters the in-memory channel table by id; only the first
                    // match is used.
                    DataRow[] channel_rows = dt_c.Select("id=" + iChannelId);
                    // Template rows whose channel no longer exists are skipped without counting.
                    if (channel_rows.Length == 0) continue;
                    DataRow channel_row = channel_rows[0];

                    //不是静态页栏目按规则生成静态
                    if (channel_row["is_create_static"].ToString() != "1") continue;
                    // Flags are compared as the string "1", so any other stored value counts as
                    // off; single-page channels are skipped here as in CreateShow.
                    if (channel_row["is_single"].ToString() == "1") continue;

                    // Progress advances once per processed template row, not per record.
                    iChangeId++;
                    double result = Convert.ToDouble(iChangeId) / Convert.ToDouble(totalTask);
                    int i = (int)(result * 100);


                    // Reset for each template row, so at most one error text per template row
                    // reaches sbError.
                    string now_message="";
                    // Unlike CreateShow, this overload takes no id range, so all records the
                    // business layer returns for the channel are generated.
                    DataTable dr_content = bllArticle.GetCreateList(QuareNor.Cms.BLL.Channel.GetSysModelId(iChannelId), iChannelId);
                    foreach (DataRow dt in dr_content.Rows)
                    {
                        iTotalCount++;
                        // A record without a template path counts as a failure and is not built.
                        if (dt["templetfile"].ToString().Trim() == "")
                        {
                            if (now_message == "")
                            {
                                now_message = "栏目ID:" + iChannelId + "内容ID:" + dt["id"].ToString() + "的数据模板路径为空！";
                                sbError.Append("<br>" + now_message);
                            }
                            error ++;
                        }
                        else
                        {

                            fileBuilder.ChannelId = iChannelId;
                            fileBuilder.IdValue = int.Parse(dt["id"].ToString());
                            // Output path, name and extension come from the template row, while
                            // the template file comes from the record itself.
                            fileBuilder.FileCreatePath = dr["file_create_path"].ToString();                            
                            fileBuilder.FilePath = dt["templetfile"].ToString();
                            fileBuilder.FileName = dr["file_name"].ToString();
                            fileBuilder.FileExtName = dr["file_ext_name"].ToString();
                            // The zip flag is read per channel row, so channels can differ within
                            // one batch.
                            fileBuilder.IsZipFile = channel_row["is_ziphtml"].ToString() == "1" ? true : false;

                            string msg = PageBuilder.CreateStatic(fileBuilder, (int)PageType.Show);
                            if (msg != "")
                            {
                                if (now_message == "")
                                {
                                    now_message = msg;
                                    sbError.Append("<br>" + now_message);
                                }
                                error++;
                            }
                        }
                    }
                    // Progress is written once after all records of a template row, not after each
                    // record.
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (i * 2) + "px;'></div></div><div class='dbox'><label>进度：" + i + "%</label><span>正在生成中...</span></div>\";</script>\n");
                    Response.Flush();
                }

                // Example: 50 records with 3 failures reports 47 written and 3 not written,
                // followed by the collected first-per-row errors.
                if (error != 0)
                {
                    message = "已生成" + (iTotalCount - error) + "个文件，未生成" + error + "个文件" + sbError.ToString();
                }
                else
                {
                    message = "生成页面成功，共生成" + iTotalCount.ToString() + "个文件！";
                }

                
            }
            catch (Exception ex)
            {
                // Any thrown error replaces the summary, including counts gathered so far.
                message = SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }

            return message;
        }
        /// <summary>
        /// Generates index-type templates for every channel whose static flag is set, one file per
        /// template row.
        /// </summary>
        public string CreateIndexs()
        {
            CheckReadOnly();

            string message = "";
            try
            {
                StringBuilder sbResponse = new StringBuilder();
                // -1 asks for index templates of all channels.
                DataTable dt_t = bllTemplet.GetList(-1, (int)PageType.Index, 1);
                if (dt_t.Rows.Count == 0) return "模板中没有绑定聚合页类型的文件！";
                // Channel table used to look up each template's channel flags.
                DataTable dt_c = (new Channel()).GetOrderList("");
                int iChangeId = 0;
                int iErrorNumber = 0;
                // Denominator includes skipped rows as well as processed ones.
                int totalTask = dt_t.Rows.Count;

                foreach (DataRow dr in dt_t.Rows)
                {
                    string file_create_path = dr["file_create_path"].ToString().Trim();
                    string file_path = dr["file_path"].ToString().Trim();
                    string channel_id = dr["channel_id"].ToString();
                    // The channel id string is placed straight into the filter expression; an
                    // empty or non-numeric value makes Select throw, which the catch reports.
                    DataRow[] channel_rows = dt_c.Select("id=" + channel_id);
                    if (channel_rows.Length == 0) continue;
                    DataRow channel_row = channel_rows[0];

                    //不是静态页栏目按规则生成静态
                    if (channel_row["is_create_static"].ToString() != "1") continue;

                    // Counts processed templates; it also becomes the file count in the success
                    // message.
                    iChangeId++;
                    double result = Convert.ToDouble(iChangeId) / Convert.ToDouble(totalTask);
                    int i = (int)(result * 100);


                    FileBuilder fileBuilder = new FileBuilder();
                    // int.Parse here cannot fail for a value Select already matched as an id.
                    fileBuilder.ChannelId = int.Parse(channel_id);
                    fileBuilder.FileCreatePath = dr["file_create_path"].ToString();
                    fileBuilder.FilePath = dr["file_path"].ToString();
                    fileBuilder.FileName = dr["file_name"].ToString();
                    fileBuilder.FileExtName = dr["file_ext_name"].ToString();
                    // Zip flag is true only when the stored value reads "1".
                    fileBuilder.IsZipFile = channel_row["is_ziphtml"].ToString() == "1"?true:false;

                    // Empty result means the file was written; otherwise the text is kept and the
                    // row counts as failed.
                    string msg = PageBuilder.CreateStatic(fileBuilder, (int)PageType.Index);
                    if (msg != "")
                    {
                        sbResponse.Append(msg + "<br />");
                        iErrorNumber++;
                    }
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (i * 2) + "px;'></div></div><div class='dbox'><label>进度：" + i + "%</label><span>正在生成...</span></div>\";</script>\n");
                    Response.Flush();
                }

                // Example: 5 template rows with 2 skipped and no errors reports 3 files.
                if (sbResponse.ToString() == "")
                {                    
                    message = "生成页面成功，共生成" + iChangeId.ToString() + "个文件！";
                }
                else
                {
                    // When any file failed, only the joined error texts are returned, with no
                    // counts.
                    message= sbResponse.ToString();
                }

            }
            catch (Exception ex)
            {
                message = SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }

            return message;
        }
        /// <summary>
        /// Same flow as CreateIndexs for list-type templates across all channels with the static
        /// flag set.
        /// </summary>
        public string CreateLists()
        {
            CheckReadOnly();

            string message = "";
            try
            {
                StringBuilder sbResponse = new StringBuilder();
                // -1 fetches list templates of every channel.
                DataTable dt_t = bllTemplet.GetList(-1, (int)PageType.List, 1);
                if (dt_t.Rows.Count == 0) return "模板中没有绑定列表页类型的文件！";
                DataTable dt_c = (new Channel()).GetOrderList("");

                int iChangeId = 0;
                int iErrorNumber = 0;
                int totalTask = dt_t.Rows.Count;

                foreach (DataRow dr in dt_t.Rows)
                {
                    string file_create_path = dr["file_create_path"].ToString().Trim();
                    string file_path = dr["file_path"].ToString().Trim();
                    string channel_id = dr["channel_id"].ToString();
                    // Looks up the template's channel in memory; a missing channel skips the row.
                    DataRow[] channel_rows = dt_c.Select("id=" + channel_id);
                    if (channel_rows.Length == 0) continue;
                    DataRow channel_row = channel_rows[0];

                    //不是静态页栏目按规则生成静态
                    if (channel_row["is_create_static"].ToString() != "1") continue;

                    // Counts processed rows and becomes the reported file count on success.
                    iChangeId++;
                    double result = Convert.ToDouble(iChangeId) / Convert.ToDouble(totalTask);
                    int i = (int)(result * 100);


                    FileBuilder fileBuilder = new FileBuilder();
                    fileBuilder.ChannelId = int.Parse(channel_id);
                    fileBuilder.FileCreatePath = dr["file_create_path"].ToString();
                    fileBuilder.FilePath = dr["file_path"].ToString();
                    fileBuilder.FileName = dr["file_name"].ToString();
                    fileBuilder.FileExtName = dr["file_ext_name"].ToString();
                    // Direct boolean comparison; same rule as the other batch methods, only "1"
                    // means true.
                    fileBuilder.IsZipFile = channel_row["is_ziphtml"].ToString() == "1";

                    // Non-empty text marks this file as failed.
                    string msg = PageBuilder.CreateStatic(fileBuilder, (int)PageType.List);
                    if (msg != "")
                    {
                        sbResponse.Append(msg + "<br />");
                        iErrorNumber++;
                    }
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (i * 2) + "px;'></div></div><div class='dbox'><label>进度：" + i + "%</label><span>正在生成...</span></div>\";</script>\n");
                    Response.Flush();
                }

                if (sbResponse.ToString() == "")
                {
                    // Success count is the number of processed templates, not the total rows.
                    message = "生成页面成功，共生成" + iChangeId.ToString() + "个文件！";
                }
                else
                {
                    // Failure output is the joined error texts only.
                    message = sbResponse.ToString();
                }
            }
            catch (Exception ex)
            {
                message = SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }

            return message;
        }
        /// <summary>
        /// Generates dynamic-page templates for every channel that still exists; no channel flag
        /// other than zip is checked.
        /// </summary>
        public string CreateAspxs()
        {
            CheckReadOnly();

            string message = "";
            try
            {
                StringBuilder sbResponse = new StringBuilder();
                // -1 fetches dynamic-page templates of every channel.
                DataTable dt_t = bllTemplet.GetList(-1, (int)PageType.Aspx, 1);
                if (dt_t.Rows.Count == 0) return "模板中没有绑定动态页类型的文件！";                
                // Channel table used only to confirm the channel exists and read its zip flag.
                DataTable dt_c = (new Channel()).GetOrderList("");

                int iChangeId = 0;
                int iErrorNumber = 0;
                int totalTask = dt_t.Rows.Count;

                foreach (DataRow dr in dt_t.Rows)
                {
                    string file_create_path = dr["file_create_path"].ToString().Trim();
                    string file_path = dr["file_path"].ToString().Trim();
                    string channel_id = dr["channel_id"].ToString();
                    DataRow[] channel_rows = dt_c.Select("id=" + channel_id);
                    // A template whose channel is missing is the only row skipped here.
                    if (channel_rows.Length == 0) continue;
                    DataRow channel_row = channel_rows[0];

                    

                    // Counts processed rows; it is the file count reported on success.
                    iChangeId++;
                    double result = Convert.ToDouble(iChangeId) / Convert.ToDouble(totalTask);
                    int i = (int)(result * 100);


                    FileBuilder fileBuilder = new FileBuilder();
                    // Parsed again from the template row instead of the string above; both hold
                    // the same value.
                    fileBuilder.ChannelId = int.Parse(dr["channel_id"].ToString());
                    fileBuilder.FileCreatePath = dr["file_create_path"].ToString();
                    fileBuilder.FilePath = dr["file_path"].ToString();
                    fileBuilder.FileName = dr["file_name"].ToString();
                    fileBuilder.FileExtName = dr["file_ext_name"].ToString();
                    fileBuilder.IsZipFile = channel_row["is_ziphtml"].ToString() == "1";

                    // Empty text means success; anything else is collected as an error.
                    string msg = PageBuilder.CreateStatic(fileBuilder, (int)PageType.Aspx);
                    if (msg != "")
                    {
                        sbResponse.Append(msg + "<br />");
                        iErrorNumber++;
                    }
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (i * 2) + "px;'></div></div><div class='dbox'><label>进度：" + i + "%</label><span>正在生成...</span></div>\";</script>\n");
                    Response.Flush();
                }

                // Success count equals the processed templates.
                if (sbResponse.ToString() == "")
                {
                    message = "生成页面成功，共生成" + iChangeId.ToString() + "个文件！";
                }
                else
                {
                    // Failure output is the joined error texts without counts.
                    message = sbResponse.ToString();
                }

            }
            catch (Exception ex)
            {
                message = SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }

            return message;
        }
        /// <summary>
        /// 字符替换
        /// </summary>
        /// <param name="sbResponse"></param>
        /// <returns></returns>
        private string SwapErrorString(string sbResponse)
        { 
            // Backslashes become slashes, double quotes become single quotes and CRLF pairs become
            // <br>, so text such as a Windows path or a multi-line stack trace can sit inside the
            // double-quoted script literal written by Page_Load; example: C:\a "b" becomes C:/a
            // 'b'.
            return sbResponse.Replace("\\","/").Replace("\"","'").Replace("\r\n","<br>");
        }

 
    }
}
