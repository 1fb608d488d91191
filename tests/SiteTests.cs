/*
 * Integration tests that seed channels, articles and template rows straight into the installed
 * database, then drive the admin and public pages of the shared site and check the files written
 * under its copy. The helpers insert rows by SQL and take max(id) as the new id, so they rely on
 * the collection running these tests one at a time. Tests that change shared settings such as the
 * index path or the skin put them back, so later tests see the defaults.
 */
using System;
using System.IO;
using System.Net;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>Templates, static generation, skins and the public pages.</summary>
    [Collection("site")]
    public class SiteTests
    {
        readonly InstalledSite site;
        public SiteTests(InstalledSite site) { this.site = site; TestConfig.Use(site); }

        /// <summary>
        /// Returns the highest id after the insert as the new row's id, which holds only while
        /// nothing else inserts into that table at the same moment.
        /// </summary>
        static int Insert(string table, string cols, string values)
        {
            DbHelper.ExecuteSql("insert into [" + table + "](" + cols + ") values(" + values + ")");
            return int.Parse(DbHelper.GetSingle("select max(id) from [" + table + "]").ToString());
        }

        /// <summary>
        /// The new channel uses no + "_" as its list prefix. The single and zip flags fill
        /// is_single and is_ziphtml, and generation and front display are switched on.
        /// </summary>
        static int AddChannel(string no, bool zip = false, bool single = false)
        {
            return Insert("qn_channel", "no,title,url,parent_id,no_list,no_list_len,has_sub,[order],tag,sys_model_id,is_create_static,is_front_show,is_single,is_ziphtml",
                "'" + no + "','栏目" + no + "','',0,'" + no + "_',1,0,0,'',1,1,1," + (single ? 1 : 0) + "," + (zip ? 1 : 0));
        }

        /// <summary>
        /// A GUID serves as both the article's no and its page name, so each generated detail page
        /// is &lt;no&gt;.html under /i6/&lt;cid&gt;/.
        /// </summary>
        static int AddArticle(int cid, string title)
        {
            string no = Guid.NewGuid().ToString("N");
            return Insert("qn_article_1", "no,title,channel_id,contents,templetfile,commend,stick,publish,addtime,create_path,pagename,extname",
                "'" + no + "','" + title + "'," + cid + ",'正文" + title + "','/templets/{tmp:templetdir}/show.aspx',0,0,1,getdate(),'/i6/" + cid + "/','" + no + "','.html'");
        }

        /// <summary>
        /// The record's no is "&lt;type&gt;-&lt;cid&gt;". Output goes to
        /// /i6/&lt;cid&gt;/&lt;name&gt;&lt;ext&gt;, which is the path Page rebuilds.
        /// </summary>
        static void AddTemplet(int cid, int type, string file, string name, string ext = ".html")
        {
            Insert("qn_templet", "no,channel_id,type,enable,description,file_path,file_create_path,file_name,file_ext_name,has_site_map,[order]",
                "'" + type + "-" + cid + "'," + cid + "," + type + ",1,'','" + file + "','/i6/" + cid + "/','" + name + "','" + ext + "',0,0");
        }

        string Page(int cid, string name) { return Path.Combine(site.Root, "i6", cid.ToString(), name); }

        /// <summary>
        /// Each call logs in a new Browser, so every test starts with its own admin session.
        /// </summary>
        Browser Admin() { var b = new Browser(site); b.LoginAdmin(); return b; }

        [Fact]
        public void TempletRecordsAreAddedEditedReplacedAndDeleted()
        {
            int cid = AddChannel("i6t");
            var b = Admin();
            // The form is posted with the list page's existing hidden fields plus these values;
            // the resulting page must show the new file path.
            string html = b.Submit("/admin/templet/add.aspx?cid=" + cid, "ddlType", "0", "txtOrder", "1", "txtFilePath", "/templets/i6old/a.aspx",
                "txtFileCreatePath", "/i6/", "txtFileName", "a", "txtFileExtName", ".aspx", "txtDescription", "i6动态", "cbxEnable", "on", "btnAdd", "添加");
            Assert.Contains("/templets/i6old/a.aspx", html);
            string id = DbHelper.GetSingle("select max(id) from qn_templet").ToString();
            b.Submit("/admin/templet/edit.aspx?id=" + id + "&cid=" + cid, "ddlMenu", cid.ToString(), "txtOrder", "1", "txtFilePath", "/templets/i6old/a.aspx",
                "txtFileCreatePath", "/i6/b/", "txtFileName", "a", "txtFileExtName", ".aspx", "txtDescription", "i6动态", "cbxEnable", "on", "btnUpdate", "保存");
            Assert.Equal("/i6/b/", DbHelper.GetSingle("select file_create_path from qn_templet where id=" + id));
            // Replacing i6old with i6new rewrites the file_path of the record checked on the next
            // line.
            Assert.Contains("成功", b.Submit("/admin/templet/replace.aspx", "txtOldString", "i6old", "txtNewString", "i6new", "btnUpdate", "替换"));
            Assert.Equal("/templets/i6new/a.aspx", DbHelper.GetSingle("select file_path from qn_templet where id=" + id));
            // Deleting through the list action returns the list page, which must no longer show
            // the replaced path.
            Assert.DoesNotContain("i6new", b.Get("/admin/templet/list.aspx?t=delete&id=" + id + "&cid=" + cid));
        }

        [Fact]
        public void ManageListsChannelsAndFileListOffersTheSkinFiles()
        {
            AddChannel("i6m");
            var b = Admin();
            Assert.Contains("栏目i6m", b.Get("/admin/templet/manage.aspx"));
            Assert.Contains("setTemplet('/templets/{tmp:templetdir}/index.aspx')", b.Get("/admin/templet/filelist.aspx"));
        }

        [Fact]
        public void AContentTemplateIsRefusedForASinglePageChannel()
        {
            int cid = AddChannel("i6s", single: true);
            var b = Admin();
            b.Submit("/admin/templet/add.aspx?cid=" + cid, "ddlType", "3", "txtOrder", "1", "txtFilePath", "/x.aspx",
                "txtFileCreatePath", "/i6/", "txtFileName", "{0}", "txtFileExtName", ".html", "txtDescription", "", "btnAdd", "添加");
            // A refused add ends on the message page after redirects, and no row is written for
            // the channel.
            Assert.EndsWith("/message.aspx", b.LastUri.AbsolutePath.ToLower());
            Assert.Equal(0, int.Parse(DbHelper.GetSingle("select count(1) from qn_templet where channel_id=" + cid).ToString()));
        }

        [Fact]
        public void GenerationWritesOneListPagePerPageAndOnePagePerArticle()
        {
            int cid = AddChannel("i6g");
            int first = AddArticle(cid, "i6最早的文章");
            // Sixteen articles in all, with the first inserted one having the lowest id.
            for (int i = 0; i < 15; i++) AddArticle(cid, "i6文章" + i);
            AddTemplet(cid, 2, "/templets/{tmp:templetdir}/list.aspx", "list");
            AddTemplet(cid, 3, "/templets/{tmp:templetdir}/show.aspx", "{0}");
            var b = Admin();
            // The first two assertions require exactly two list pages for these 16 articles, with
            // the first-inserted article on the second page.
            Assert.Contains("生成页面成功", b.Get("/admin/create/createfileajax.aspx?cid=" + cid + "&type=list"));
            Assert.Contains("i6最早的文章", File.ReadAllText(Page(cid, "list-2.html")));
            Assert.False(File.Exists(Page(cid, "list-3.html")));
            // The id range first to first + 15 covers all 16 articles when their ids are
            // consecutive.
            Assert.Contains("生成页面成功", b.Get("/admin/create/createfileajax.aspx?cid=" + cid + "&type=show&idstart=" + first + "&idend=" + (first + 15)));
            string no = DbHelper.GetSingle("select no from qn_article_1 where id=" + first).ToString();
            Assert.Contains("正文i6最早的文章", File.ReadAllText(Page(cid, no + ".html")));
        }

        [Fact]
        public void CreateIndexWritesTheHomePageWithTheLatestArticle()
        {
            int cid = AddChannel("i6h");
            AddArticle(cid, "i6首页文章");
            AddTemplet(cid, 1, "/templets/{tmp:templetdir}/index.aspx", "home");
            string config = Path.Combine(site.Root, "Xml_Data", "site.config");
            // The current index path list is read from site.config so it can be restored after the
            // test.
            string old = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(config), "<indexpath>(.*)</indexpath>").Groups[1].Value;
            var b = Admin();
            string html = b.Submit("/admin/create/createindex.aspx", "txtIndexPath", old + ",/i6/" + cid + "/home.html", "btnCreateIndex", "生成首页");
            b.Submit("/admin/create/createindex.aspx", "txtIndexPath", old, "btnCreateIndex", "生成首页");
            Assert.Contains("个文档成功", html);
            Assert.Contains("i6首页文章", File.ReadAllText(Page(cid, "home.html")));
        }

        [Fact]
        public void SwitchingTheSkinChangesTempletDirAndRegenerates()
        {
            int cid = AddChannel("i6k");
            AddTemplet(cid, 1, "/templets/{tmp:templetdir}/index.aspx", "skin");
            string skin = Path.Combine(site.Root, "templets", "i6skin");
            Directory.CreateDirectory(skin);
            // The new skin is a copy of the default templates with every <h1> prefixed by I6SKIN,
            // so pages generated from it can be told apart.
            foreach (string f in Directory.GetFiles(Path.Combine(site.Root, "templets", "default")))
                File.WriteAllText(Path.Combine(skin, Path.GetFileName(f)), File.ReadAllText(f).Replace("<h1>", "<h1>I6SKIN "));
            var b = Admin();
            Assert.Contains("i6skin", b.Get("/admin/systems/settemplet.aspx"));
            try
            {
                Assert.Contains("组模板", b.Get("/admin/systems/settempletajax.aspx?tmp=i6skin"));
                Assert.Contains("<templetdir>i6skin</templetdir>", File.ReadAllText(Path.Combine(site.Root, "Xml_Data", "site.config")));
                Assert.Contains("I6SKIN", File.ReadAllText(Page(cid, "skin.html")));
            }
            finally { b.Get("/admin/systems/settempletajax.aspx?tmp=default"); }
        }

        [Fact]
        public void AnAspxTemplateIsCopiedNotExecuted()
        {
            int cid = AddChannel("i6a");
            AddTemplet(cid, 0, "/templets/{tmp:templetdir}/list.aspx", "dyn", ".aspx");
            Assert.Contains("生成页面成功", Admin().Get("/admin/create/createfileajax.aspx?cid=" + cid + "&type=aspx"));
            // The generated .aspx must equal the template's text exactly, showing that the
            // template was copied rather than rendered.
            Assert.Equal(File.ReadAllText(Path.Combine(site.Root, "templets", "default", "list.aspx")), File.ReadAllText(Page(cid, "dyn.aspx")));
        }

        [Fact]
        public void AMissingTemplateFileIsReportedAndZippedPagesLoseTheirIndent()
        {
            int cid = AddChannel("i6z", zip: true);
            AddTemplet(cid, 1, "/templets/{tmp:templetdir}/none.aspx", "bad");
            AddTemplet(cid, 1, "/templets/{tmp:templetdir}/index.aspx", "zip");
            // The template row points at a file that does not exist; the response must name the
            // output file that failed, while the valid row still writes zip.html.
            Assert.Contains("出错文件:/i6/" + cid + "/bad.html", Admin().Get("/admin/create/createfileajax.aspx?cid=" + cid + "&type=index"));
            // A newline followed by four spaces and a tag must not appear in the zipped channel's
            // page.
            Assert.DoesNotContain("\n    <", File.ReadAllText(Page(cid, "zip.html")));
        }

        [Fact]
        public void PublicPagesShowTheArticleThroughTheRewrittenUrls()
        {
            int cid = AddChannel("i6p");
            int prev = AddArticle(cid, "i6上一篇");
            int id = AddArticle(cid, "i6公开文章");
            var b = new Browser(site);
            string html = b.Get("/detail-" + id + ".aspx");
            Assert.Contains("<h1>i6公开文章</h1>", html);
            // The detail page must link to the article inserted just before it through the
            // rewritten detail URL.
            Assert.Contains("/detail-" + prev + ".aspx", html);
            Assert.Contains("评论：", b.Get("/comment-" + id + "-1.aspx"));
            Assert.Contains("<title>列表</title>", b.Get("/list-1.aspx"));
            b.Get("/detail.aspx?id=999999");
            // An unknown article id ends at /error.html after redirects.
            Assert.EndsWith("/error.html", b.LastUri.AbsolutePath);
        }

        [Fact]
        public void SearchFindsATitle()
        {
            AddArticle(AddChannel("i6q"), "i6搜索目标");
            string html = new Browser(site).Get("/search.aspx?gid=1&word=" + Uri.EscapeDataString("搜索目标"));
            Assert.Contains("<span class='sea_key'>搜索目标</span>", html);
            // The count of 1 relies on the title text being used by no other article in the shared
            // database.
            Assert.Contains("共 1 条", html);
        }

        [Fact]
        public void ImagesGoToPagesOfThisSiteAndThePlaceholderElsewhere()
        {
            // Asking for none.gif with a referer from another host returns logo.gif's bytes, while
            // a referer on this site returns none.gif itself.
            Assert.Equal(File.ReadAllBytes(Path.Combine(site.Root, "images", "logo.gif")), Image("/images/none.gif", "http://elsewhere.example/"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(site.Root, "images", "none.gif")), Image("/images/none.gif", site.Url("/detail.aspx")));
        }

        byte[] Image(string path, string referer)
        {
            var w = new WebClient();
            w.Headers[HttpRequestHeader.Referer] = referer;
            return w.DownloadData(site.Url(path));
        }
    }
}
