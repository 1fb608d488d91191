/*
 * Regenerates the static pages named in the site's comma-separated index path setting, and writes
 * a sitemap.xml at the web root. The index handler first saves the edited path list to the site
 * config if it changed. It then walks every template row, keeps those whose full output path is in
 * the list, checks the row's channel, and passes each eligible template to
 * PageBuilder.CreateStatic. Successes and failures are tallied into one message. The sitemap
 * handler builds its XML from the site URL and the same template table. Both handlers call
 * CheckReadOnly before writing anything.
 */
using System;
using System.Web;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public class CreateIndex : AdminPager
    {
        protected System.Web.UI.WebControls.Literal litMessager;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtIndexPath;
        protected System.Web.UI.WebControls.Button btnCreateIndex;
        protected System.Web.UI.WebControls.Button btnCreateMap;

        //站点地图文件名
        private const string sitemapfile = "sitemap.xml";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                // Puts a line break after each comma so the text box shows one path per entry. The
                // click handler strips the breaks again before comparing.
                txtIndexPath.Text = SiteConfig.IndexPath.Replace(",", ",\r\n");
            }
        }

        /// <summary>
        /// 生成首页等页面
        /// </summary>
        protected void btnCreateIndex_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // Removes every CR, LF and space, not only the ones added for display, so
            // "/a.html,\r\n/b.html" becomes "/a.html,/b.html".
            string indexPath = txtIndexPath.Text.Trim().Replace("\r", "").Replace("\n", "").Replace(" ", "");
            // The config file is rewritten only when the list differs from the stored value. If
            // saving fails, nothing is generated.
            if (indexPath != SiteConfig.IndexPath)
            {
                List<NameValue> nvlist = new List<NameValue>();
                nvlist.Add(new NameValue("/configs/indexpath", indexPath));
                if (!XmlWriter_SiteConfig.Update(nvlist))
                {
                    litMessager.Text = "生成首页失败，保存配置文件失败！";
                    return;
                }
            }

            int okCount = 0;
            int noCount = 0;
            // Wrapping the list in commas makes the Contains check below match whole entries only.
            // ",/a.html,/b.html," contains ",/a.html," but not ",/a.htm,".
            string atcp = "," + SiteConfig.IndexPath + ",";
            StringBuilder strMessage = new StringBuilder();
            System.Data.DataTable templetDt = bllTemplet.GetList(-1, -1, 1);
            System.Data.DataTable channelDt = new QuareNor.Cms.BLL.Channel().GetOrderList("");

            // With no template rows there is nothing to match, so the handler stops with an error.
            if (templetDt.Rows.Count == 0)
            {
                litMessager.Text = "生成错误，模板记录为空！";
                return;
            }

            foreach (DataRow dr in templetDt.Rows)
            {
                // Builds the output path from its three parts, for example "/" + "index" + ".html"
                // gives "/index.html", which must equal an entry in the list exactly.
                string fullpath = dr["file_create_path"].ToString() + dr["file_name"].ToString() + dr["file_ext_name"].ToString();
                if (atcp.Contains("," + fullpath + ","))
                {
                    // A template whose channel_id is not in the channel table counts as a failure
                    // and is skipped.
                    DataRow[] chArray = channelDt.Select("id=" + dr["channel_id"].ToString());
                    if (chArray.Length == 0)
                    {
                        noCount++;
                        strMessage.Append("栏目" + dr["channel_id"].ToString() + "为空！<br>");
                        continue;
                    }
                    DataRow drChannel = chArray[0];
                    int type = int.Parse(dr["type"].ToString());
                    // 不能生成静态文件
                    if (drChannel["is_create_static"].ToString() != "1" && type != 0)
                    {
                        noCount++;
                        strMessage.Append("栏目" + dr["channel_id"].ToString() + "已禁用生成静态文件！<br>");
                        continue;
                    }
                    // 能生成静态文件
                    FileBuilder builder = new FileBuilder();
                    builder.ChannelId = int.Parse(dr["channel_id"].ToString());
                    builder.FileCreatePath = dr["file_create_path"].ToString();
                    builder.FilePath = dr["file_path"].ToString();
                    builder.FileName = dr["file_name"].ToString();
                    builder.FileExtName = dr["file_ext_name"].ToString();
                    builder.IsZipFile = drChannel["is_ziphtml"].ToString() == "1";
                    // An empty return means success. Any other text is an error message and is
                    // added to the report.
                    string strMessage2 = PageBuilder.CreateStatic(builder, type);
                    if (strMessage2 != "")
                    {
                        noCount++;
                        strMessage.Append(strMessage2 + "<br>");
                    }
                    else
                    {
                        okCount++;
                    }
                }
            }
            // Reports both counts and then the collected error lines, each ending with <br>.
            litMessager.Text = "共生成" + okCount + "个文档成功！" + noCount + "个文件失败!<br>" + strMessage.ToString();
        }

        /// <summary>
        /// 生成站点地图
        /// </summary>
        protected void btnCreateMap_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            // The file name is appended directly to the physical path mapped from the site root.
            string file = HttpContext.Current.Server.MapPath("/").Trim() + sitemapfile;
            StringBuilder tstr = new StringBuilder();

            string weburi = SiteConfig.SiteUrl.Trim();
            // TrimEnd removes every trailing slash. This keeps the root loc slash-free and avoids
            // a doubled slash when file_create_path is joined on below.
            if (weburi.EndsWith("/"))
            {
                weburi = weburi.TrimEnd('/');
            }
            tstr.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            tstr.AppendLine("<urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\">");
            tstr.AppendLine("  <url>");
            tstr.AppendLine("    <loc>" + weburi + "</loc>");
            // InvariantCulture fixes the yyyy-MM-dd date format. Every entry's lastmod is the
            // generation date, not the page's change date.
            tstr.AppendLine("    <lastmod>" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "</lastmod>");
            tstr.AppendLine("    <changefreq>daily</changefreq>");
            tstr.AppendLine("    <priority>1.0</priority>");
            tstr.AppendLine("  </url>");

            System.Data.DataTable dt = bllTemplet.GetList(-1, -1, 1);
            foreach (DataRow dr in dt.Rows)
            {
                // Templates of the Show page type are left out of the sitemap.
                if (dr["type"].ToString() == ((int)PageType.Show).ToString())
                {
                    continue;
                }
                if (dr["has_site_map"].ToString() == "1")
                {
                    // 去掉栏目路径后的目录后缀
                    string ftitle = Utils.GetFileName(dr["file_path"].ToString());
                    // A file_path ending in "list.aspx" gives ftitle "list" and extname ".aspx".
                    // The loc then uses file_ext_name in place of the original extension.
                    int ftintedit = ftitle.LastIndexOf(".");
                    string extname = ftintedit > 0 ? ftitle.Substring(ftintedit).ToLower() : "";
                    ftitle = ftintedit > 0 ? ftitle.Substring(0, ftintedit) : ftitle;
                    // Script, style and config templates are skipped even when has_site_map is
                    // "1".
                    if (extname == ".js" || extname == ".css" || extname == ".config") continue;
                    tstr.AppendLine("  <url>");
                    tstr.AppendLine("    <loc>" + weburi + dr["file_create_path"].ToString() + ftitle + dr["file_ext_name"].ToString() + "</loc>");
                    tstr.AppendLine("    <lastmod>" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "</lastmod>");
                    tstr.AppendLine("    <changefreq>weekly</changefreq>");
                    tstr.AppendLine("    <priority>0.8</priority>");
                    tstr.AppendLine("  </url>");
                }
            }
            tstr.AppendLine("</urlset>");
            // The outcome message depends only on whether Utils.CreateFile reports success.
            if (!Utils.CreateFile(file, tstr.ToString()))
            {
                litMessager.Text = "生成站点地图失败！";
            }
            else
            {
                litMessager.Text = "生成站点地图成功！";
            }
        }

        /// <summary>
        /// Shared by both handlers, which load the template table with the same GetList arguments.
        /// </summary>
        private BLL.Templet bllTemplet = new BLL.Templet();
    }
}
