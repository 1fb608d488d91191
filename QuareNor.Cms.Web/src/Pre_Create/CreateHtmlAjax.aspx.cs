/*
 * Generates pages for the admin's system model from the templates bound to it. Page_Load picks one
 * generator from the channel_id and type query values and from the model's static and zip
 * settings. Each generator reads template rows from Templet.GetList with a type code, where
 * Page_Load maps aspx to 0, index to 1, list to 2 and show to 3. It fills a FileBuilder per
 * template row or per article, hands it to PageBuilder.CreateStatic and treats any non-empty
 * return as an error message. The per-article generators stream progress scripts while they run,
 * and every generator returns one summary string that Page_Load writes into the parent page's
 * loading element.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public class CreateHtmlAjax : QuareNor.Cms.Page.AdminPager
    {
        private Templet bllTemplet = new Templet();
        private Article bllArticle = new Article(); 
        /// <summary>
        /// The trimmed channel_id query value. Empty selects the site-wide branch in Page_Load. A
        /// non-empty value goes through Int32.Parse inside each generator's try block, so a
        /// non-numeric id comes back as an error message rather than an unhandled exception.
        /// </summary>
        private string channelId = "";
        private string type = "";
        /// <summary>
        /// Copied from the system model only in the first-request branch of Page_Load, before any
        /// generator runs. It stays false on postbacks, where no generator is called.
        /// </summary>
        private bool creStatic = false;
        /// <summary>
        /// Passed to every FileBuilder as IsZipFile. Like creStatic, it is loaded only on the first
        /// request.
        /// </summary>
        private bool isZipFile = false;
        protected string bindNoList ="";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            channelId = Request.QueryString["channel_id"] == null ? "" : Request.QueryString["channel_id"].Trim();
            type = Request.QueryString["type"] == null ? "" : Request.QueryString["type"].Trim();
            this.bindNoList = SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id).channel_no_list;
            
            string msg = "";
            // Generation runs only on the first request; a postback writes nothing.
            if (!IsPostBack)
            {
                SysModelInfo sysInfo = SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id);
                this.bindNoList = sysInfo.channel_no_list;
                creStatic = sysInfo.is_create_static;
                isZipFile = sysInfo.is_ziphtml;
                if (creStatic)
                {
                    // With a channel id only the per-channel types are accepted, so site-wide
                    // types such as first or sitemap fall to the default message.
                    if (channelId != "")
                    {
                        switch (type)
                        {
                            case "index": //列表
                                msg = CreateIndex();
                                break;
                            case "show": //栏目生成内容页
                                msg = CreateShow();
                                break;
                            case "list": //内容
                                msg = CreateList();
                                break;
                            case "aspx": //aspx动态
                                msg = CreateAspx();
                                break;
                            default:
                                msg = "生成静态文件类型未指定①";
                                break;
                        }
                    }
                    else
                    {
                        switch (type)
                        {
                            case "first": //首页
                                msg = CreateFirst();
                                break;
                            case "id": //指定id生成
                                msg = CreateShowById();
                                break;
                            case "indexs": //全站列表
                                msg = CreateIndexs();
                                break;
                            case "lists": //全站内容
                                msg = CreateLists();
                                break;
                            case "aspxs": //全站aspx
                                msg = CreateAspxs();
                                break;
                            case "sitemap": //全站地图
                                msg = CreateSiteMap();
                                break;
                            default:
                                msg = "生成静态文件类型未指定②";
                                break;
                        }
                    }
                }
                else
                {
                    // With static generation off, only dynamic aspx output is still produced: aspx
                    // for one channel when a channel id is given, aspxs for the whole site. Every
                    // other type returns the disabled notice.
                    if ((channelId != "") && (type == "aspx"))
                    {
                        msg = CreateAspx();
                    }
					else if (type == "aspxs")
					{
						msg = CreateAspxs();
					}
					else
                    {
                        msg="您已禁用全站静态功能！" ;
                    }
                }

                // The message is placed inside a double-quoted JavaScript string and set on the
                // parent document's loading element, so the page is meant to run in a frame of a
                // page holding that element. Error texts go through SwapErrorString first so
                // quotes and line breaks do not end the string. Flush sends the script at once.
                Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"" + msg + "\";</script>");//输出日志
                Response.Flush();
            }
        }

        /// <summary>
        /// Generates every type 1 template bound to the channel, with each FileBuilder taking its
        /// path and name fields straight from the template row. Messages from rows that fail are
        /// joined with &lt;br&gt;. The success line with the row count is added only when no row
        /// returned a message, e.g. 3 rows that all return empty report 3 files.
        /// </summary>
        public string CreateIndex()//列表
        {
            CheckReadOnly();
            StringBuilder str = new StringBuilder();

            try
            {
                DataTable dt = bllTemplet.GetList(adminer.sys_model_id, Int32.Parse(channelId), 1);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        FileBuilder UrlPara = new FileBuilder();

                        UrlPara.SysModelId = adminer.sys_model_id;
                        UrlPara.ChannelId = Int32.Parse(channelId);
                        UrlPara.FileCreatePath = dr["file_create_path"].ToString();
                        UrlPara.FilePath = dr["file_path"].ToString();
                        UrlPara.FileName = dr["file_name"].ToString();
                        UrlPara.FileExtName = dr["file_ext_name"].ToString();
                        UrlPara.IsZipFile = isZipFile;

                        string strStatic = PageBuilder.CreateStatic(UrlPara, 1);

                        if (strStatic != "")
                        {
                            str.Append(strStatic + "<br>");
                        }
                    }
                    if (str.ToString() == "")
                    {
                        str.Append("生成页面成功，共生成" + dt.Rows.Count+ "个文件！");
                    }
                }
                else
                {
                    str.Append("模板中没有绑定聚合页类型的文件！");
                }
            }
            catch (Exception ex)
            {
                str.Append(SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace));
            }
            return str.ToString();
        }

        /// <summary>
        /// Same flow as CreateIndex, using template type 2 with its own success and no-template
        /// texts. The exception text here has no leading label.
        /// </summary>
        public string CreateList()//内容
        {
            CheckReadOnly();
            StringBuilder str = new StringBuilder();

            try
            {
                DataTable dt = bllTemplet.GetList(adminer.sys_model_id, Int32.Parse(channelId), 2);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        FileBuilder UrlPara = new FileBuilder();

                        UrlPara.SysModelId = adminer.sys_model_id;
                        UrlPara.ChannelId = Int32.Parse(channelId);
                        UrlPara.FileCreatePath = dr["file_create_path"].ToString();
                        UrlPara.FilePath = dr["file_path"].ToString();
                        UrlPara.FileName = dr["file_name"].ToString();
                        UrlPara.FileExtName = dr["file_ext_name"].ToString();
                        UrlPara.IsZipFile = isZipFile;

                        string strStatic = PageBuilder.CreateStatic(UrlPara, 2);

                        if (strStatic != "")
                        {
                            str.Append(strStatic + "<br>");
                        }
                    }
                    if (str.ToString() == "")
                    {
                        str.Append("生成页面成功，共生成" + dt.Rows.Count + "个列表！");
                    }
                }
                else
                {
                    str.Append("模板中没有绑定列表页类型的文件！");
                }
            }
            catch (Exception ex)
            {
                str.Append(SwapErrorString(ex.Message + ex.StackTrace));
            }
            return str.ToString();
        }

        /// <summary>
        /// Generates one page per article that Article.GetCreateList returns for the channel. The
        /// first type 3 template row supplies FilePath, and each article row supplies the id,
        /// create path, page name and extension. A progress script is written and flushed after
        /// every article, and the summary counts one failure for each non-empty CreateStatic
        /// return.
        /// </summary>
        public string CreateShow()//栏目生成内容页
        {
            CheckReadOnly();
            string str = "";
            try
            {
                DataTable dt = bllTemplet.GetList(adminer.sys_model_id, Int32.Parse(channelId), 3);
                if (dt.Rows.Count > 0)
                {
                    // Only the first template row is used; any other type 3 templates bound to the
                    // channel do not take part here.
                    DataRow dr = dt.Rows[0];
                    DataTable artListId = bllArticle.GetCreateList(adminer.sys_model_id, Int32.Parse(channelId));

                    int total = artListId.Rows.Count;//总页数
                    int i = 0;//当前已执行数
                    int tag = 0; //可能没生成数
                    StringBuilder sb = new StringBuilder();

                    // One FileBuilder is reused for all articles and its per-article fields are
                    // overwritten on each pass, so anything set here must hold for every article.
                    FileBuilder UrlPara = new FileBuilder();
                    UrlPara.SysModelId = adminer.sys_model_id;
                    UrlPara.ChannelId = Int32.Parse(channelId);
                    UrlPara.FilePath = dr["file_path"].ToString();
                    UrlPara.IsZipFile = isZipFile;

                    if (artListId.Rows.Count > 0)
                    {
                        // The first row's id is the lower end of the ID range shown in the
                        // progress text; the upper end follows the current row.
                        string minid = artListId.Rows[0]["id"].ToString();
                        foreach(DataRow dr1 in artListId.Rows)
                        {
                            i++;
                            // Progress is truncated to a whole percent. With total 8 and i 3, b is
                            // 0.375 and a is 37, drawn as a 74 px bar (a * 2, so 200 px at 100%).
                            // total cannot be zero here because this branch needs at least one
                            // row.
                            double b = Convert.ToDouble(i) / Convert.ToDouble(total);
                            int a = (int)(b * 100);

                            UrlPara.IdValue = Int32.Parse(dr1["id"].ToString());
                            UrlPara.FileCreatePath = dr1["create_path"].ToString();
                            UrlPara.FileName = dr1["pagename"].ToString();
                            UrlPara.FileExtName = dr1["extname"].ToString();
                            str = PageBuilder.CreateStatic(UrlPara, 3);

                            // Any text from CreateStatic counts as a failure: it is kept for the
                            // summary and tag is incremented.
                            if (str != "")
                            {
                                sb.Append("<br>" + str);
                                tag++;
                            }
							// Each progress script replaces the parent's loading content, so the
							// summary Page_Load writes afterwards overwrites the last progress
							// bar.
							Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (a * 2) + "px;'></div></div><div class='dbox'><label>进度：" + a + "%</label><span>ID范围：" + minid + "-" + dr1["id"].ToString() + "</span></div>\";</script>\n");//返回进度

                            Response.Flush();
                        }
                    }
                    else
                    {
                        sb.Append("<br>数据库中没有要生成的数据！");
                    }

                    // With failures, the summary reports total - tag as generated, followed by the
                    // collected messages. For example, 10 articles with 2 messages report 8
                    // generated and 2 not.
                    if (tag != 0)
                    {
                        str = "已生成" + (total-tag).ToString()+ "个文件，未生成" + tag.ToString() + "个文件" + sb.ToString();
                    }
                    else
                    {
                        str = "生成页面成功，共生成" + total.ToString() + "个文件！";
                    }
                }
                else
                {
                    str="模板中没有绑定指定id的类型！";
                }
            }
            catch (Exception ex)
            {
                str = this.SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }
            return str;     
        }

        /// <summary>
        /// Same loop as CreateIndex for the channel's type 0 templates, which produce the dynamic
        /// aspx files. Failure messages are separated with &lt;br /&gt;.
        /// </summary>
        public string CreateAspx()//aspx动态
        {
            CheckReadOnly();
            StringBuilder str = new StringBuilder();

            try
            {
                DataTable dt = bllTemplet.GetList(adminer.sys_model_id, Int32.Parse(channelId), 0);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string tempPath = dr["file_create_path"].ToString().Trim();
                        string tempFile = dr["file_path"].ToString().Trim();

                        FileBuilder UrlPara = new FileBuilder();

                        UrlPara.SysModelId = adminer.sys_model_id;
                        UrlPara.ChannelId = Int32.Parse(channelId);
                        UrlPara.FileCreatePath = dr["file_create_path"].ToString();
                        UrlPara.FilePath = dr["file_path"].ToString();
                        UrlPara.FileName = dr["file_name"].ToString();
                        UrlPara.FileExtName = dr["file_ext_name"].ToString();
                        UrlPara.IsZipFile = isZipFile;

                        string strStatic = PageBuilder.CreateStatic(UrlPara, 0);

                        if (strStatic != "")
                        {
                            str.Append(strStatic + "<br />");
                        }
                    }

                    if (str.ToString() == "")
                    {
                        str.Append("生成页面成功，共生成" + dt.Rows.Count + "个文件！");
                    }
                }
                else
                {
                    str.Append("模板中没有绑定列表页类型的文件！");
                }
            }
            catch (Exception ex)
            {
                str.Append(SwapErrorString(ex.Message + ex.StackTrace));
            }
            return str.ToString();
        }


        /// <summary>
        /// Generates article pages for an id range given by idstart and idend across all channels,
        /// finding each article's type 3 template through its channel_id. It streams the same
        /// progress script as CreateShow and builds the same kind of summary. Articles whose
        /// channel has no template also count as not generated.
        /// </summary>
        public string CreateShowById() //指定id生成
        {
            CheckReadOnly();
            string str = "生成页面成功";
            try
            {
                // Both bounds pass through SqlFilter and are then parsed with Int32.Parse. A
                // non-numeric bound throws, and the catch returns it as an error message.
                string idstart = Request.QueryString["idstart"] == null ? "" : QuareNor.Safe.StringHelper.SqlFilter(Request.QueryString["idstart"].Trim());
                string idend = Request.QueryString["idend"] == null ? "" : QuareNor.Safe.StringHelper.SqlFilter(Request.QueryString["idend"].Trim());

                // An empty bound returns a prompt before any database query or progress output.
                if (idstart.Trim() == "" || idend.Trim() == "")
                {
                    return "请设置开始ID和结束ID";
                }
                string cid = "";

                // Passes 0 as the channel together with the parsed bounds; each returned row
                // carries its own channel_id.
                DataTable artListId = bllArticle.GetCreateList(adminer.sys_model_id, 0, Int32.Parse(idstart), Int32.Parse(idend));
                int total = artListId.Rows.Count;//总页数
                int i = 0;//当前已执行数
                int tag = 0; //可能没生成数
                DataTable dt = null;
                StringBuilder sb = new StringBuilder();

                FileBuilder UrlPara = new FileBuilder();
                UrlPara.SysModelId = adminer.sys_model_id;
                UrlPara.IsZipFile = isZipFile;

                if (artListId.Rows.Count > 0)
                {
                    string minid = artListId.Rows[0]["id"].ToString();
                    foreach (DataRow dr in artListId.Rows)
                    {
                        string id = dr["id"].ToString();
                        i++;
                        double b = Convert.ToDouble(i) / Convert.ToDouble(total);
                        int a = (int)(b * 100);

                        //channelid处理成上一次处理过一次结果应该是相同的结果减少查询数据库
                        if (cid != dr["channel_id"].ToString())
                        {
                            cid = dr["channel_id"].ToString();
                            // dt keeps the previous channel's templates until channel_id changes,
                            // so only adjacent rows of one channel share a lookup. For example,
                            // channels 5, 5, 7, 5 cause three lookups.
                            dt = bllTemplet.GetList(adminer.sys_model_id, Int32.Parse(cid), 3);
                        }
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // As in CreateShow, only the first template row is used.
                            DataRow drtemp = dt.Rows[0];

                            UrlPara.FilePath = drtemp["file_path"].ToString();
                            // ChannelId and FilePath depend on the row's channel, so the shared
                            // FileBuilder is refreshed before every call.
                            UrlPara.ChannelId = Int32.Parse(cid);
                            UrlPara.IdValue = Int32.Parse(dr["id"].ToString());
                            UrlPara.FileCreatePath = dr["create_path"].ToString();
                            UrlPara.FileName = dr["pagename"].ToString();
                            UrlPara.FileExtName = dr["extname"].ToString();
                            str = PageBuilder.CreateStatic(UrlPara, 3);

                            if (str != "")
                            {
                                sb.Append("<br>" + str);
                                tag++;
                            }
                        }
                        else
                        {
                            // An article whose channel has no type 3 template is listed by id and
                            // counted in tag without calling CreateStatic.
                            sb.Append("<br />ID为" + dr["id"].ToString() + "的数据没有绑定模板");
                            tag++;
                        }

						Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (a * 2) + "px;'></div></div><div class='dbox'><label>进度：" + a + "%</label><span>ID范围：" + minid + "-" + id + "</span></div>\";</script>\n");//返回进度

                        Response.Flush();
                    }
                }
                else
                {
                    sb.Append("<br>数据库中没有要生成的数据！");
                }

                if (tag != 0)
                {
                    str = "已生成" + (total - tag).ToString() + "个文件，未生成" + tag.ToString() + "个文件" + sb.ToString();
                }
                else
                {
                    str = "生成页面成功，共生成" + total.ToString() + "个文件！";
                }
            }
            catch (Exception ex)
            {
                str = this.SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }
            return str;
        }

        /// <summary>
        /// Generates every type 1 template, passing -1 as the channel. Unlike CreateIndex,
        /// ChannelId is left unset. Either the joined failure messages or the success line is
        /// returned, never both, and an empty list reports success with a count of 0.
        /// </summary>
        public string CreateIndexs()//全站列表
        {
            CheckReadOnly();
            string str = "";
            try
            {
                StringBuilder strall = new StringBuilder();
                DataTable dt = bllTemplet.GetList(adminer.sys_model_id, -1, 1);

        	    foreach (DataRow dr in dt.Rows)
                {
                    string tempPath = dr["file_create_path"].ToString().Trim();
                    string tempFile = dr["file_path"].ToString().Trim();

                    FileBuilder UrlPara = new FileBuilder();

                    UrlPara.SysModelId = adminer.sys_model_id;
                    UrlPara.FileCreatePath = dr["file_create_path"].ToString();
                    UrlPara.FilePath = dr["file_path"].ToString();
                    UrlPara.FileName = dr["file_name"].ToString();
                    UrlPara.FileExtName = dr["file_ext_name"].ToString();
                    UrlPara.IsZipFile = isZipFile;

                    string strStatic = PageBuilder.CreateStatic(UrlPara, 1);

                    if (strStatic != "")
                    {
                        strall.Append(strStatic + "<br />");
                    }
                }
                if (strall.ToString() == "")
                {
                    str = "生成页面成功，共生成" + dt.Rows.Count.ToString() + "个文件！";
                }
                else
                {
                    str = strall.ToString();
                }
            }
            catch (Exception ex)
            {
                str = this.SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }
            return str;
        }

        /// <summary>
        /// Site-wide counterpart of CreateList: every type 2 template with -1 as the channel,
        /// following the same result rules as CreateIndexs.
        /// </summary>
        public string CreateLists()//全站内容
        {
            CheckReadOnly();
            string str = "";
            try
            {

                StringBuilder strall = new StringBuilder();
                DataTable dt = bllTemplet.GetList(adminer.sys_model_id, -1, 2);

                foreach (DataRow dr in dt.Rows)
                {
                    string tempPath = dr["file_create_path"].ToString().Trim();
                    string tempFile = dr["file_path"].ToString().Trim();

                    FileBuilder UrlPara = new FileBuilder();

                    UrlPara.SysModelId = adminer.sys_model_id;
                    UrlPara.FileCreatePath = dr["file_create_path"].ToString();
                    UrlPara.FilePath = dr["file_path"].ToString();
                    UrlPara.FileName = dr["file_name"].ToString();
                    UrlPara.FileExtName = dr["file_ext_name"].ToString();
                    UrlPara.IsZipFile = isZipFile;

                    string strStatic = PageBuilder.CreateStatic(UrlPara, 2);

                    if (strStatic != "")
                    {
                        strall.Append(strStatic + "<br />");
                    }
                }

                if (strall.ToString() == "")
                {
                    str = "生成页面成功，共生成" + dt.Rows.Count.ToString() + "个文件！";
                }
                else
                {
                    str = strall.ToString();
                }
            }
            catch (Exception ex)
            {
                str = this.SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }
            return str;
        }

        /// <summary>
        /// Site-wide type 0 generation, also reached when static generation is off. ChannelId is
        /// set only when a channel_id was supplied; otherwise it is left unset.
        /// </summary>
        public string CreateAspxs()//全站aspx
        {
            CheckReadOnly();
            string str = "";
            try
            {
                StringBuilder strall = new StringBuilder();
                DataTable dt = bllTemplet.GetList(adminer.sys_model_id, -1, 0);

                foreach (DataRow dr in dt.Rows)
                {
                    string tempPath = dr["file_create_path"].ToString().Trim();
                    string tempFile = dr["file_path"].ToString().Trim();

                    FileBuilder UrlPara = new FileBuilder();

                    UrlPara.SysModelId = adminer.sys_model_id;
                    if (channelId != "")
                    {
                        UrlPara.ChannelId = Int32.Parse(channelId);
                    }
                    UrlPara.FileCreatePath = dr["file_create_path"].ToString();
                    UrlPara.FilePath = dr["file_path"].ToString();
                    UrlPara.FileName = dr["file_name"].ToString();
                    UrlPara.FileExtName = dr["file_ext_name"].ToString();
                    UrlPara.IsZipFile = isZipFile;

                    string strStatic = PageBuilder.CreateStatic(UrlPara, 0);

                    if (strStatic != "")
                    {
                        strall.Append(strStatic + "<br />");
                    }
                }

                if (strall.ToString() == "")
                {
                    str = "生成页面成功，共生成" + dt.Rows.Count.ToString() + "个文件！";
                }
                else
                {
                    str = strall.ToString();
                }
            }
            catch (Exception ex)
            {
                str = this.SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }

            return str;
        }


        /// <summary>
        /// Name of the sitemap file, joined to the site root path that Server.MapPath("/") returns.
        /// </summary>
        private const string sitemapfile = "sitemap.xml";
        /// <summary>
        /// Writes an XML sitemap in the sitemaps.org schema. The site root comes first with daily
        /// frequency and priority 1.0, followed by one weekly 0.8 entry for each type 0, 1 or 2
        /// template whose has_site_map is 1. Templates whose source file ends in .js, .css or
        /// .config are skipped. Utils.CreateFile writes the file, and its boolean result picks the
        /// message.
        /// </summary>
        public string CreateSiteMap()//全站地图
        {
            CheckReadOnly();
            string str = "";
            try
            {
                string urlPath = HttpContext.Current.Server.MapPath("/").Trim() + sitemapfile;
                StringBuilder sb = new StringBuilder();
                string httpUrl = WebConfig.SiteUrl.Trim();
                // Trailing slashes are removed so that the root entry has none and each template
                // URL is built as site URL + file_create_path + name.
                httpUrl = httpUrl.EndsWith("/") ? httpUrl.TrimEnd('/') : httpUrl;

                sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                sb.AppendLine("<urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\">");
                sb.AppendLine("  <url>");
                sb.AppendLine("    <loc>" + httpUrl + "</loc>");
                // lastmod is always today's date as yyyy-MM-dd, formatted with the invariant
                // culture so the output does not depend on the server's locale.
                sb.AppendLine("    <lastmod>" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "</lastmod>");
                sb.AppendLine("    <changefreq>daily</changefreq>");
                sb.AppendLine("    <priority>1.0</priority>");
                sb.AppendLine("  </url>");

                // Fetches templates with -1 for channel and type; each row's own type column then
                // chooses the URL form below.
                DataTable dtList = bllTemplet.GetList(adminer.sys_model_id, -1, -1);
				foreach (DataRow dr in dtList.Rows)
				{
					if (dr["type"].ToString() == "1" && dr["has_site_map"].ToString() == "1")
					{
						string fileName = QuareNor.Common.Utils.GetFileName(dr["file_path"].ToString());
						// The extension is the text from the last dot, lowercased, and the name is
						// what precedes it, so news.htm gives .htm and news. A name starting with
						// its only dot, such as .config, gives that whole name as the extension
						// and leaves the name unchanged.
						int fileLastDot = fileName.LastIndexOf(".");
						string fileExt = fileLastDot >= 0 ? fileName.Substring(fileLastDot).ToLower() : "";
						fileName = fileLastDot > 0 ? fileName.Substring(0, fileLastDot) : fileName;
						if (fileExt != ".js" && fileExt != ".css" && fileExt != ".config")
						{
							sb.AppendLine("  <url>");
							// Type 1 templates are listed as name.html.
							sb.AppendLine("    <loc>" + httpUrl + dr["file_create_path"].ToString() + fileName + ".html</loc>");
							sb.AppendLine("    <lastmod>" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "</lastmod>");
							sb.AppendLine("    <changefreq>weekly</changefreq>");
							sb.AppendLine("    <priority>0.8</priority>");
							sb.AppendLine("  </url>");
						}
					}
					if (dr["type"].ToString() == "2" && dr["has_site_map"].ToString() == "1")
					{
						string fileName = QuareNor.Common.Utils.GetFileName(dr["file_path"].ToString());
						int fileLastDot = fileName.LastIndexOf(".");
						string fileExt = fileLastDot >= 0 ? fileName.Substring(fileLastDot).ToLower() : "";
						fileName = fileLastDot > 0 ? fileName.Substring(0, fileLastDot) : fileName;
						if (fileExt != ".js" && fileExt != ".css" && fileExt != ".config")
						{
							sb.AppendLine("  <url>");
							// Type 2 templates are listed by their first page, name-1.html.
							sb.AppendLine("    <loc>" + httpUrl + dr["file_create_path"].ToString() + fileName + "-1.html</loc>");
							sb.AppendLine("    <lastmod>" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "</lastmod>");
							sb.AppendLine("    <changefreq>weekly</changefreq>");
							sb.AppendLine("    <priority>0.8</priority>");
							sb.AppendLine("  </url>");
						}
					}
					if (dr["type"].ToString() == "0" && dr["has_site_map"].ToString() == "1")
					{
						string fileName = QuareNor.Common.Utils.GetFileName(dr["file_path"].ToString());
						int fileLastDot = fileName.LastIndexOf(".");
						string fileExt = fileLastDot >= 0 ? fileName.Substring(fileLastDot).ToLower() : "";
						fileName = fileLastDot > 0 ? fileName.Substring(0, fileLastDot) : fileName;
						if (fileExt != ".js" && fileExt != ".css" && fileExt != ".config")
						{
							sb.AppendLine("  <url>");
							// Type 0 templates are listed as name.aspx.
							sb.AppendLine("    <loc>" + httpUrl + dr["file_create_path"].ToString() + fileName + ".aspx</loc>");
							sb.AppendLine("    <lastmod>" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "</lastmod>");
							sb.AppendLine("    <changefreq>weekly</changefreq>");
							sb.AppendLine("    <priority>0.8</priority>");
							sb.AppendLine("  </url>");
						}
					}
                }

                sb.AppendLine("</urlset>");

                // A false return from CreateFile gives the failure message; exceptions go to the
                // catch below.
                if (!QuareNor.Common.Utils.CreateFile(urlPath, sb.ToString()))//无生成不写进日志
                {
                    str = "生成站点地图失败";
                }
                else
                {
                    str = "生成站点地图成功！";
                }
            }
            catch (Exception ex)
            {
                str = this.SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace);
            }

            return str;
        }

        /// <summary>
        /// Generates the home page by scanning type 1 templates fetched with -1 for both model and
        /// channel. CreateStatic runs for each row whose file_create_path + file_name +
        /// file_ext_name equals WebConfig.IndexPath, e.g. / + index + .html matches /index.html.
        /// The row's own type column is passed as the type code. Any match adds the success line
        /// after the returned messages, and no match gives the not-bound message.
        /// </summary>
        public string CreateFirst() //首页
        {
            CheckReadOnly();
            StringBuilder str = new StringBuilder();

            try
            {
                bool astrue = false;
                int mm = WebConfig.IndexPath.LastIndexOf('/');
                string tp = mm > 0 ? WebConfig.IndexPath.Substring(0, mm) + "/" : "/";//找出首页templet路径
                DataTable dt = bllTemplet.GetList(-1, -1, 1);//获取同路径下所有的模板列表

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["file_create_path"].ToString() + dr["file_name"].ToString() + dr["file_ext_name"].ToString() == WebConfig.IndexPath)
                        {
                            FileBuilder UrlPara = new FileBuilder();

                            UrlPara.SysModelId = adminer.sys_model_id;
                            UrlPara.FileCreatePath = dr["file_create_path"].ToString();
                            UrlPara.FilePath = dr["file_path"].ToString();
                            UrlPara.FileName = dr["file_name"].ToString();
                            UrlPara.FileExtName = dr["file_ext_name"].ToString();
                            UrlPara.IsZipFile = isZipFile;

                            string strStatic = PageBuilder.CreateStatic(UrlPara, int.Parse(dr["type"].ToString()));//生成静态

                            if (strStatic != "")
                            {
                                str.Append(strStatic + "<br>");
                            }
                            astrue = true;
                        }
                    }

                    if (!astrue)
                    {
                        str.Append("模板中没有绑定首页类型的文件！");
                    }
                    else
                    {
                        str.Append("生成首页文件成功！");
                    }
                }
                else
                {
                    str.Append("没有绑定首页类型的模板文件！");
                }
            }
            catch (Exception ex)
            {
                str.Append(SwapErrorString("生成页面错误：" + ex.Message + ex.StackTrace));
            }
            return str.ToString();
        }

        /// <summary>
        /// Fits exception text into the double-quoted script string written by Page_Load:
        /// backslashes from file paths become /, double quotes become single quotes and CRLF breaks
        /// become &lt;br&gt;.
        /// </summary>
        private string SwapErrorString(string strResponse)
        {
            return strResponse.Replace("\\", "/").Replace("\"", "'").Replace("\r\n", "<br>");
        }
    }
}
