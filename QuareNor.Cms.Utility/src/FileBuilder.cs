/*
 * Produces static pages by running a template page in-process through Server.Execute with cid,
 * page and id query values, then writing the captured HTML to the generation path. It can also
 * copy the template itself when the target is an .aspx page. CreateSingle, CreateList and
 * CreateShow set the query and target name for single, paged-list and content pages, and all of
 * them funnel into Build. Build and CreateSingle's copy step report every failure as
 * HtmlException. The properties must be set before any Create call, and Build needs a live
 * HttpContext.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Utility
{
    /// <summary>
    /// 生成静态文件：执行模板动态页（?cid=&amp;page=&amp;id=），输出写到 生成路径+文件名+扩展名
    /// </summary>
    public class FileBuilder
    {
        /// <summary>
        /// 列表页每页条数，与动态列表页(_List)一致
        /// </summary>
        private const int ListPageSize = 15;

        /// <summary>
        /// 模型Id（未设置时取栏目的模型）
        /// </summary>
        public int SysModelId { get; set; }
        /// <summary>
        /// 栏目Id
        /// </summary>
        public int ChannelId { get; set; }
        /// <summary>
        /// 内容Id（内容页）
        /// </summary>
        public int IdValue { get; set; }
        /// <summary>
        /// 生成路径，如 /news/
        /// </summary>
        public string FileCreatePath { get; set; } = "";
        /// <summary>
        /// 模板文件路径，{tmp:templetdir} 为当前模板目录
        /// </summary>
        public string FilePath { get; set; } = "";
        /// <summary>
        /// 生成文件名
        /// </summary>
        public string FileName { get; set; } = "";
        /// <summary>
        /// 生成文件扩展名，如 .html
        /// </summary>
        public string FileExtName { get; set; } = "";
        /// <summary>
        /// 是否压缩HTML
        /// </summary>
        public bool IsZipFile { get; set; }

        /// <summary>
        /// 生成单页（首页、聚合页）；扩展名为 .aspx 的动态页把模板复制到生成路径
        /// </summary>
        public void CreateSingle()
        {
            // Plain concatenation, so /news/ + index + .html gives /news/index.html.
            string createPath = FileCreatePath + FileName + FileExtName;
            // The extension test ignores case and surrounding spaces, so .ASPX also takes the copy
            // path.
            if (FileExtName.Trim().ToLower() != ".aspx")
            {
                Build("", createPath);
                return;
            }
            try
            {
                string target = Utils.GetMapPath(createPath.Trim());
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // The template is copied as-is and overwrites any existing target. The target
                // directory is created first if it is missing.
                File.Copy(Utils.GetMapPath(GetTempletPath()), target, true);
            }
            catch (Exception err)
            {
                throw new HtmlException("复制模板" + GetTempletPath() + "出错：" + err.Message);
            }
        }

        /// <summary>
        /// 生成栏目列表页，第N页为 文件名-N.扩展名
        /// </summary>
        public void CreateList()
        {
            int count = new Article().GetCount(GetSysModelId(), ChannelId > 0 ? " and channel_id=" + ChannelId : "");
            // Ceiling division. For example, 31 articles give (31+14)/15 = 3 pages. Zero articles
            // still give one page, so an empty list page is written.
            int pageCount = Math.Max(1, (count + ListPageSize - 1) / ListPageSize);
            for (int page = 1; page <= pageCount; page++)
            {
                // Page N goes to name-N plus the extension, for example /news/list-2.html.
                Build("&page=" + page, FileCreatePath + FileName + "-" + page + FileExtName);
            }
        }

        /// <summary>
        /// 生成内容页：IdValue 指定的一篇，未指定时栏目的全部内容
        /// </summary>
        public void CreateShow()
        {
            if (IdValue > 0)
            {
                Build("&id=" + IdValue, FileCreatePath + FileName + FileExtName);
                return;
            }
            // Each row supplies its own create_path, pagename and extname, so FileCreatePath,
            // FileName and FileExtName are not used in this loop.
            DataTable dt = new Article().GetCreateList(GetSysModelId(), ChannelId);
            foreach (DataRow dr in dt.Rows)
            {
                Build("&id=" + dr["id"], dr["create_path"].ToString() + dr["pagename"] + dr["extname"]);
            }
        }

        private string GetTempletPath()
        {
            return FilePath.Trim().Replace("{tmp:templetdir}", WebConfig.TempletDir);
        }

        private int GetSysModelId()
        {
            // An explicit SysModelId wins. Otherwise the channel's model is looked up.
            return SysModelId > 0 ? SysModelId : Channel.GetSysModelId(ChannelId);
        }

        /// <summary>
        /// 执行模板动态页并写成静态文件
        /// </summary>
        private void Build(string query, string createPath)
        {
            HttpContext context = HttpContext.Current;
            // Server.Execute needs the current request, so generation cannot run outside one.
            if (context == null)
            {
                throw new HtmlException("没有请求上下文，无法执行模板");
            }
            string tmpPath = GetTempletPath();
            StringWriter writer = new StringWriter();
            try
            {
                // cid always comes first and the caller's query is appended, for example
                // ?cid=3&page=2.
                context.Server.Execute(tmpPath + "?cid=" + ChannelId + query, writer);
            }
            catch (Exception err)
            {
                // Server.Execute wraps a page's exception in an HttpException, so the inner
                // message is preferred when there is one.
                throw new HtmlException("模板" + tmpPath + "执行出错：" + (err.InnerException ?? err).Message);
            }
            string html = IsZipFile ? Utils.ZipHtml(writer.ToString()) : writer.ToString();
            // The file is written in the response's content encoding, which matches the encoding
            // the executed page rendered for.
            if (!Utils.CreateFile(context.Server.MapPath(createPath.Trim()), html, context.Response.ContentEncoding))
            {
                throw new HtmlException("写入文件" + createPath + "失败");
            }
        }
    }
}
