/*
 * Drives the admin article pages of an installed site with a browser logged in as admin: adding,
 * editing, listing, publishing and deleting articles, uploading attachments, and the remote
 * interfaces that check a key. The constructor seeds shared data once per process. It creates
 * three channels, two extension columns on qn_article_1 with their field and search-field rows,
 * and a content template for the static channel. Each fact then submits forms through Browser and
 * checks the effect by reading the database through Col. Facts share the seeded channel ids and
 * the article table, so each one uses its own title prefix to find only its own rows.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    [Collection("site")]
    public class ArticleTests
    {
        /// <summary>
        /// Value the interface pages take as h_adminpassword; the facts post it to get an ok answer
        /// and post "bad" to get the refusal.
        /// </summary>
        const string Key = "0dcb82dab1568041";
        readonly InstalledSite site;
        readonly Browser b;
        /// <summary>
        /// Static, so the channel ids survive xUnit building a new instance for each fact; news
        /// being 0 marks that seeding has not run yet. news is an ordinary channel, shown creates
        /// static pages, and about is a single-page channel.
        /// </summary>
        static int news, shown, about;

        public ArticleTests(InstalledSite site)
        {
            this.site = site;
            TestConfig.Use(site);
            // Seeding must run only once, because a second ALTER TABLE ... ADD of an existing
            // column fails and the inserts would duplicate rows.
            if (news == 0)
            {
                news = Channel("a5news", 0, 0);
                shown = Channel("a5shown", 1, 0);
                about = Channel("a5about", 0, 1);
                // 扩展字段 a5_author(录入与搜索)、a5_price(decimal)，内容模板
                DbHelper.ExecuteSql("ALTER TABLE [qn_article_1] ADD [a5_author] [nvarchar] (50) NULL");
                DbHelper.ExecuteSql("ALTER TABLE [qn_article_1] ADD [a5_price] [decimal] NULL");
                DbHelper.ExecuteSql("insert into [qn_field]([sys_model_id],[title],[column],[column_type],[html_type],[html_depth],[default_value],[category_no_list],[is_sub_category],[order],[length],[message],[list_value]) values(1,'作者','a5_author','string','text','','','',0,1,50,'','')");
                DbHelper.ExecuteSql("insert into [qn_field_search]([sys_model_id],[column],[title],[type],[type_text],[symbol],[symbol_text],[default_value],[category_no_list],[is_sub_category]) values(1,'a5_author','作者','string','文本','=','等于','','',0)");
                // Content template, type 3 and number "3-" plus the channel id, for the static
                // channel. Pages go to /html/a5/ with file name art-{0} and extension .html, so
                // article 12 is written to /html/a5/art-12.html.
                DbHelper.ExecuteSql("insert into [qn_templet]([no],[channel_id],[type],[enable],[description],[file_path],[file_create_path],[file_name],[file_ext_name],[has_site_map],[order]) values('3-" + shown + "'," + shown + ",3,1,'','/templets/a5/show.aspx','/html/a5/','art-{0}','.html',0,1)");
                Directory.CreateDirectory(Path.Combine(site.Root, "templets", "a5"));
                // The template prints the article's title in an h1, looked up by the id in the
                // query string; the static test looks for that h1 in the written file.
                File.WriteAllText(Path.Combine(site.Root, "templets", "a5", "show.aspx"),
                    "<%@ Page Language=\"C#\" %><h1><%= QuareNor.Cms.BLL.Article.GetObjectString(1, \"title\", \" and id=\" + int.Parse(Request[\"id\"])) %></h1>");
            }
            // Every fact gets its own Browser, and so its own login session.
            b = new Browser(site);
            b.LoginAdmin();
        }

        static int Channel(string no, int isStatic, int isSingle)
        {
            // Inserts a top-level channel on model 1 whose no, title and no_list are all the given
            // string. The id is then looked up by no, so no must be unique or GetSingle may return
            // another channel's id.
            DbHelper.ExecuteSql("insert into [qn_channel]([no],[title],[url],[parent_id],[no_list],[no_list_len],[has_sub],[order],[tag],[sys_model_id],[is_create_static],[is_front_show],[is_single],[is_ziphtml],[keyhtml],[keylist],[keywords],[description],[content]) values('"
                + no + "','" + no + "','',0,'" + no + "',1,0,9,'',1," + isStatic + ",1," + isSingle + ",0,'','','','','')");
            return Convert.ToInt32(DbHelper.GetSingle("select [id] from [qn_channel] where [no]='" + no + "'"));
        }

        static object Col(string col, string title)
        {
            // Reads one column of the article with this title, or null when no row matches; the
            // delete checks rely on that null. Titles must be unique across facts for the right
            // row to come back.
            return DbHelper.GetSingle("select [" + col + "] from [qn_article_1] where [title]='" + title + "'");
        }

        /// <summary>The channel's value in the add page's channel list (its id and whether it has a content template).</summary>
        string Menu(int cid)
        {
            // The captured value is the channel id, a dash and lowercase letters; the result is
            // empty when the add page lists no option for that channel.
            return Regex.Match(b.Get("/admin/article/add.aspx?cid=" + cid), "value=\"(" + cid + "-[a-z]+)\"").Groups[1].Value;
        }

        string Add(int cid, string title, params string[] more)
        {
            // btnSave.x and btnSave.y are how an image-button click is posted. Checkboxes not
            // listed in more are left off, so their flags save as false.
            string[] f = { "txttitle", title, "ddlMenu", Menu(cid), "txtTempletPath", "", "fckBox", "<p>正文</p>", "btnSave.x", "1", "btnSave.y", "1" };
            return b.Submit("/admin/article/add.aspx?cid=" + cid, Concat(f, more));
        }

        [Fact]
        public void EnterListsTheChannelsToAddContentTo()
        {
            string html = b.Get("/admin/article/enter.aspx?msg=1");
            // Ordinary channels link to the article add page, while the single-page channel links
            // to its channel update page instead.
            Assert.Contains("add.aspx?cid=" + news + "\"", html);
            Assert.Contains("../channel/update.aspx?id=" + about + "\"", html);
        }

        [Fact]
        public void AddStoresTitleFlagsBodyAndExtensionField()
        {
            // Extension inputs are named ef_, then the column, then a type suffix. The price is
            // posted with the integer suffix, yet the fact expects 99.5 back from the decimal
            // column.
            Assert.Contains("操作成功", Add(news, "a5added", "stick", "on", "publish", "on", "ef_a5_author_string", "张三", "ef_a5_price_integer", "99.5"));
            Assert.Equal("<p>正文</p>", Col("contents", "a5added"));
            Assert.Equal(99.5, Convert.ToDouble(Col("a5_price", "a5added")));
            Assert.Equal("张三", Col("a5_author", "a5added"));
            Assert.True(Convert.ToBoolean(Col("stick", "a5added")) && Convert.ToBoolean(Col("publish", "a5added")));
            // commend was not posted, so it must come back false.
            Assert.False(Convert.ToBoolean(Col("commend", "a5added")));
        }

        [Fact]
        public void AddToAStaticChannelWritesThePageAndListPublishRewritesIt()
        {
            Add(shown, "a5static", "publish", "on");
            int id = Convert.ToInt32(Col("id", "a5static"));
            // Path follows the seeded template: /html/a5/art-{id}.html under the site root.
            string page = Path.Combine(site.Root, "html", "a5", "art-" + id + ".html");
            Assert.Contains("<h1>a5static</h1>", File.ReadAllText(page));

            // The list's publish action with publish=0 removes the static page, and publish=1
            // writes it again.
            b.Get("/admin/article/list.aspx?cid=" + shown + "&t=publish&publish=0&id=" + id);
            Assert.False(File.Exists(page));
            b.Get("/admin/article/list.aspx?cid=" + shown + "&t=publish&publish=1&id=" + id);
            Assert.True(File.Exists(page));

            // saved unpublished, the page goes; a page named outside the template's folder stays
            string edit = "/admin/article/edit.aspx?id=" + id + "&cid=" + shown, keep = Path.Combine(site.Root, "keep9.txt");
            // Omits the publish checkbox, so saving the edit makes the article unpublished.
            string[] f = { "txttitle", "a5static", "ddlMenu", Menu(shown), "txtTempletPath", "", "fckBox", "<p>正文</p>", "btnSave.x", "1", "btnSave.y", "1" };
            b.Submit(edit, f);
            Assert.False(File.Exists(page));
            // The file exists before the save, so finding it afterwards shows the unpublished save
            // left it in place.
            File.WriteAllText(keep, "keep");
            b.Submit(edit, Concat(f, new[] { "ef_create_path_string", "/", "ef_pagename_string", "keep9", "ef_extname_string", ".txt" }));
            Assert.True(File.Exists(keep));

            // Added without publish, so no page exists until the list's publish=1 writes one.
            Add(shown, "a5later");
            int later = Convert.ToInt32(Col("id", "a5later"));
            b.Get("/admin/article/list.aspx?cid=" + shown + "&t=publish&publish=1&id=" + later);
            Assert.Contains("<h1>a5later</h1>", File.ReadAllText(Path.Combine(site.Root, "html", "a5", "art-" + later + ".html")));
        }

        [Fact]
        public void EditSavesChangesAndSinglePageChannelsGoToTheChannelUpdate()
        {
            Add(news, "a5edit", "commend", "on");
            string path = "/admin/article/edit.aspx?id=" + Col("id", "a5edit") + "&cid=" + news;
            // The edit page must render the stored commend flag as a checked checkbox.
            Assert.Contains("id=\"commend\" type=\"checkbox\" name=\"commend\" checked=\"checked\"", b.Get(path));
            // commend is left out of this post, so the saved row must have it cleared while stick
            // is set.
            Assert.Contains("操作成功", b.Submit(path, "txttitle", "a5edited", "ddlMenu", Menu(news), "stick", "on",
                "txtTempletPath", "", "fckBox", "新正文", "ef_a5_author_string", "李四", "btnSave.x", "1", "btnSave.y", "1"));
            Assert.Equal("新正文", Col("contents", "a5edited"));
            Assert.Equal("李四", Col("a5_author", "a5edited"));
            Assert.True(Convert.ToBoolean(Col("stick", "a5edited")));
            Assert.False(Convert.ToBoolean(Col("commend", "a5edited")));

            Add(news, "a5quote", "ef_a5_author_string", "张\"三\"");
            // The quotes in the stored extension value must come back HTML-encoded inside the
            // input's value attribute.
            Assert.Contains("value=\"张&quot;三&quot;\"", b.Get("/admin/article/edit.aspx?id=" + Col("id", "a5quote") + "&cid=" + news));

            // Editing under the single-page channel redirects to the channel update page; LastUri
            // is the address after the redirect.
            b.Get("/admin/article/edit.aspx?id=1&cid=" + about);
            Assert.EndsWith("/admin/channel/update.aspx", b.LastUri.AbsolutePath.ToLower());
        }

        [Fact]
        public void ListPagesSearchesAndFiltersByExtensionField()
        {
            int cid = Channel("a5paged", 0, 0);
            // Seventeen published rows: even i gets author "even" (8 rows) and odd i gets "odd" (9
            // rows).
            for (int i = 1; i <= 17; i++)
                DbHelper.ExecuteSql("insert into [qn_article_1]([no],[title],[channel_id],[contents],[templetfile],[commend],[stick],[publish],[addtime],[a5_author]) values('a5p" + i + "','a5p" + i + "'," + cid + ",'','',0,0,1,getdate(),'" + (i % 2 == 0 ? "even" : "odd") + "')");
            string list = "/admin/article/list.aspx?cid=" + cid + "&";
            // Pages hold 15 titles, so page 1 is full and page 2 has only a5p16 and a5p17.
            Assert.Equal(15, Titles(b.Get(list + "page=1")).Length);
            Assert.Equal(new[] { "a5p16", "a5p17" }, Titles(b.Get(list + "page=2")));
            // The keyword matches anywhere in the title: a5p1 and a5p10 to a5p17 make 9. With
            // isexact=1 only a5p1 matches.
            Assert.Equal(9, Titles(b.Get(list + "keyword=a5p1")).Length);
            Assert.Equal(new[] { "a5p1" }, Titles(b.Get(list + "keyword=a5p1&isexact=1")));
            // ext_field is column|value|type|symbol; a5_author = even selects the 8 even rows.
            Assert.Equal(8, Titles(b.Get(list + "ext_field=a5_author|even|string|=")).Length);
            // Keyword and extension filter combine: of the 9 keyword hits, only a5p10, 12, 14 and
            // 16 have author "even".
            Assert.Equal(new[] { "a5p10", "a5p12", "a5p14", "a5p16" }, Titles(b.Get(list + "keyword=a5p1&ext_field=a5_author|even|string|=")));
        }

        [Fact]
        public void ListSetsFlagsAndDeletesOneOrTheChecked()
        {
            Add(news, "a5f1");
            Add(news, "a5f2");
            // List actions come from the query: t names the action, id the article, and a flag
            // value such as commend=1 gives the new state.
            string list = "/admin/article/list.aspx?cid=" + news + "&id=" + Col("id", "a5f1") + "&t=";
            b.Get(list + "commend&commend=1");
            b.Get(list + "stick&stick=1");
            b.Get(list + "publish&publish=0");
            Assert.True(Convert.ToBoolean(Col("commend", "a5f1")) && Convert.ToBoolean(Col("stick", "a5f1")));
            Assert.False(Convert.ToBoolean(Col("publish", "a5f1")));
            b.Get(list + "delete");
            // After t=delete the row is gone, so Col returns null.
            Assert.Null(Col("id", "a5f1"));

            string html = b.Get("/admin/article/list.aspx?cid=" + news + "&keyword=a5f2&isexact=1");
            // The exact keyword leaves a single row, so the repeater's first checkbox, ctl00,
            // belongs to a5f2.
            string box = Regex.Match(html, "name=\"(rptAdmin\\$ctl00\\$cbxId)\"").Groups[1].Value;
            // Checking the row and posting the ibtnCommend image button sets commend on every
            // checked article.
            Assert.Contains("操作成功", b.Submit("/admin/article/list.aspx?cid=" + news + "&keyword=a5f2&isexact=1", box, "on", "ibtnCommend.x", "1", "ibtnCommend.y", "1"));
            Assert.True(Convert.ToBoolean(Col("commend", "a5f2")));
        }

        [Fact]
        public void AttachmentUploadChecksTypeAndSizeAndListDeletesTheFile()
        {
            // Each case must fail with its own message: the .exe is refused by extension, the .txt
            // holding "MZ" is refused for its content, and 2,097,153 bytes trips the size check.
            Assert.Contains("不允许这种类型的文件上传", Upload("a.exe", new byte[] { 1, 2 }));
            Assert.Contains("不允许上传此类型的文件", Upload("a.txt", Encoding.ASCII.GetBytes("MZ")));
            Assert.Contains("上传文件不能超过", Upload("a.txt", new byte[2097153]));
            // The file part is posted with title a5file, so the attachment row can be found by
            // that title.
            Assert.Contains("\"success\": true", Upload("a5.txt", Encoding.ASCII.GetBytes("hello")));

            string path = (string)DbHelper.GetSingle("select [file_path] from [qn_attachment] where [title]='a5file'");
            // file_path may contain a doubled slash; it is collapsed before the path is appended
            // to the site root.
            string file = site.Root + path.Replace("//", "/");
            Assert.Equal("hello", File.ReadAllText(file));
            string html = b.Get("/admin/attachment/list.aspx?keyword=a5file");
            // The list's first row shows its id in the label Label_id_0.
            string id = Regex.Match(html, "Label_id_0\">(\\d+)<").Groups[1].Value;
            b.Get("/admin/attachment/list.aspx?t=delete&id=" + id);
            Assert.False(File.Exists(file));
            Assert.Null(DbHelper.GetSingle("select [id] from [qn_attachment] where [title]='a5file'"));
        }

        string Upload(string name, byte[] data)
        {
            // Builds the multipart body by hand: a fileid field naming the file part "f", a title
            // field, then the file part. The Browser's private cookies field is read by reflection
            // so the request carries the admin login session.
            var req = (HttpWebRequest)WebRequest.Create(site.Url("/admin/attachment/attachajax.aspx?a=add_attachment"));
            req.CookieContainer = (CookieContainer)typeof(Browser).GetField("cookies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);
            req.Method = "POST";
            req.ContentType = "multipart/form-data; boundary=a5a5";
            string head = "--a5a5\r\nContent-Disposition: form-data; name=\"fileid\"\r\n\r\nf\r\n--a5a5\r\nContent-Disposition: form-data; name=\"title\"\r\n\r\na5file\r\n"
                + "--a5a5\r\nContent-Disposition: form-data; name=\"f\"; filename=\"" + name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n";
            using (var s = req.GetRequestStream())
            {
                // The header is encoded as UTF-8 because it holds the file name; the closing
                // boundary is plain ASCII.
                byte[] h = Encoding.UTF8.GetBytes(head), t = Encoding.ASCII.GetBytes("\r\n--a5a5--\r\n");
                s.Write(h, 0, h.Length);
                s.Write(data, 0, data.Length);
                s.Write(t, 0, t.Length);
            }
            // HttpWebRequest throws WebException on an error status, so the refusal cases must
            // still answer with a success status and the message in the body.
            using (var res = req.GetResponse())
            using (var r = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                return r.ReadToEnd();
        }

        [Fact]
        public void InterfaceAddPostsWithTheKeyAndRefusesAWrongOne()
        {
            // Never logged in: the interface accepts or refuses by h_adminpassword alone.
            var remote = new Browser(site);
            // h_extfield carries extension values as name=value.
            string[] f = { "h_title", "a5remote", "h_channel_id", news.ToString(), "h_contents", "远程", "h_publish", "true", "h_extfield", "ef_a5_author_string=王五", "btnSubmit", "发布" };
            // A wrong key must be answered with add-error-adminpassword and must leave no row
            // behind.
            Assert.StartsWith("add-error-adminpassword", remote.Submit("/admin/article/interfaceadd.aspx?x=1", Concat(f, "h_adminpassword", "bad")));
            Assert.Null(Col("id", "a5remote"));
            Assert.StartsWith("add-ok", remote.Submit("/admin/article/interfaceadd.aspx?x=1", Concat(f, "h_adminpassword", Key)));
            Assert.Equal("王五", Col("a5_author", "a5remote"));
            // f[1] is the title value and f[3] the channel id. Switching to the static channel
            // makes the pagename come from the template's art-{0}.
            f[1] = "a5remote2"; f[3] = shown.ToString();
            remote.Submit("/admin/article/interfaceadd.aspx?x=1", Concat(f, "h_adminpassword", Key));
            Assert.Equal("art-" + Col("id", "a5remote2"), Col("pagename", "a5remote2"));
        }

        [Fact]
        public void AutoUpdateInterfacesAnswerWithTheKeyAndRefuseAWrongOne()
        {
            // Both autoupdate pages must keep the same contract: the key gives autoupdate-ok and
            // "bad" gives the error.
            foreach (string path in new[] { "/admin/article/interfaceautoupdate.aspx", "/admin/interface/autoupdate.aspx" })
            {
                var remote = new Browser(site);
                Assert.StartsWith("autoupdate-error-adminpassword", remote.Submit(path, "h_update", "true", "h_adminpassword", "bad", "btnSubmit", "更新"));
                Assert.StartsWith("autoupdate-ok", remote.Submit(path, "h_update", "true", "h_adminpassword", Key, "btnSubmit", "更新"));
            }
        }

        /// <summary>
        /// Appends more after a, keeping order; the arrays here hold form names and values in turn,
        /// so pairs stay aligned.
        /// </summary>
        static string[] Concat(string[] a, params string[] more)
        {
            string[] all = new string[a.Length + more.Length];
            a.CopyTo(all, 0);
            more.CopyTo(all, a.Length);
            return all;
        }

        static string[] Titles(string html)
        {
            var list = new System.Collections.Generic.List<string>();
            // List rows show each title as a link with target="_blank"; titles are collected in
            // page order, which the paging and filter checks compare.
            foreach (Match m in Regex.Matches(html, "target=\"_blank\">([^<]*)</a>")) list.Add(m.Groups[1].Value);
            return list.ToArray();
        }
    }
}
