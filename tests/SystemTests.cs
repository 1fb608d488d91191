/*
 * Drives the site's admin system pages through a logged-in Browser and checks both the HTML
 * answers and their effects: values read back through SiteConfig and WebConfig, files under
 * site.Root, database rows, URL rewriting and plug-in SQL. Fields scrapes a page's form into the
 * name/value map a browser would submit. Save builds on it: fetch the page, override some fields,
 * name one submit button and post, so every save also resends the page's other current values and
 * hidden state fields. Tests that change shared settings put them back in finally blocks, so later
 * tests start from the original settings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>
    /// xUnit does not run tests in the same collection in parallel. That matters here because these
    /// tests change one site's settings, files and tables.
    /// </summary>
    [Collection("site")]
    public class SystemTests
    {
        /// <summary>
        /// One page with several forms, each saved by its own button (btnBasic, btnFunction,
        /// btnAttachment, btnEmailConfig, btnSmsConfig).
        /// </summary>
        const string Config = "/admin/systems/config.aspx";
        readonly InstalledSite site;
        public SystemTests(InstalledSite site) { this.site = site; }

        /// <summary>The values a browser would post from the page's form: inputs, checked boxes, text areas, selected options.</summary>
        static Dictionary<string, string> Fields(string html)
        {
            // Later matches overwrite earlier ones, so a name that appears twice keeps the value
            // found last.
            var f = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input[^>]*>"))
            {
                string type = Attr(m.Value, "type"), name = Attr(m.Value, "name");
                // Unnamed inputs and clickable buttons are skipped. A radio or checkbox counts
                // only when its tag text contains "checked", so among radios sharing a name only
                // the checked one is kept. For example, with True checked, rblIsDebug maps to
                // "True".
                if (name == "" || type == "submit" || type == "button" || type == "image" || ((type == "radio" || type == "checkbox") && !m.Value.Contains("checked"))) continue;
                // Attr returns the raw attribute text, so entities are decoded here. An input with
                // no value attribute maps to "".
                f[name] = WebUtility.HtmlDecode(Attr(m.Value, "value"));
            }
            // The optional newline right after the opening tag is dropped, as browsers drop it.
            // Content runs lazily to the first closing tag, and the name must be double-quoted.
            foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>\\r?\\n?(.*?)</textarea>", RegexOptions.Singleline))
                f[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            foreach (Match m in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match o = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                f[m.Groups[1].Value] = (o.Success ? o : Regex.Match(m.Groups[2].Value, "<option value=\"([^\"]*)\"")).Groups[1].Value;
            }
            return f;
        }

        /// <summary>
        /// Returns the first double-quoted value of the attribute, or "" when the attribute is
        /// absent, because a failed Match has an empty group. The \b keeps the name from matching
        /// at the end of a longer word; single-quoted or unquoted values are not found.
        /// </summary>
        static string Attr(string tag, string name)
        {
            return Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"").Groups[1].Value;
        }

        /// <summary>
        /// changes alternate name and value, e.g. ("TextBox_title", "x"). Because the page is
        /// fetched fresh, each call carries whatever earlier saves stored. The response HTML of the
        /// post is returned.
        /// </summary>
        static string Save(Browser b, string path, string button, params string[] changes)
        {
            var f = Fields(b.Get(path));
            for (int i = 0; i < changes.Length; i += 2) f[changes[i]] = changes[i + 1];
            // ASP.NET WebForms raises a button's click handler when the button's name is among the
            // posted fields; the value itself does not matter.
            f[button] = "x";
            return b.Post(path, f);
        }

        /// <summary>
        /// Each call opens a separate admin session, independent of any other Browser.
        /// </summary>
        static Browser Admin(Site site)
        {
            var b = new Browser(site);
            b.LoginAdmin();
            return b;
        }

        /// <summary>
        /// Changes one field per form, then checks each value twice: in the re-fetched form, and
        /// through SiteConfig and WebConfig after SiteProcess.Use(site).
        /// </summary>
        [Fact]
        public void SiteSettingsFormsSaveWhatSiteConfigReadsBack()
        {
            var b = Admin(site);
            // Snapshot taken before any save; the finally block posts it back.
            var before = Fields(b.Get(Config));
            try
            {
                // Each Save re-reads the page, so these five posts build on one another rather
                // than overwriting earlier saves with stale values.
                Assert.Contains("操作成功", Save(b, Config, "btnBasic", "TextBox_title", "测试标题"));
                Assert.Contains("操作成功", Save(b, Config, "btnFunction", "TextBox_memorysize", "300", "rblIsDebug", "True"));
                Assert.Contains("操作成功", Save(b, Config, "btnAttachment", "TextBox_thumbnailwidth", "160"));
                Assert.Contains("操作成功", Save(b, Config, "btnEmailConfig", "TextBox_emails_serviceport", "2525"));
                Assert.Contains("操作成功", Save(b, Config, "btnSmsConfig", "TextBox_sms_account", "sms_acc"));
                var now = Fields(b.Get(Config));
                Assert.Equal(new[] { "测试标题", "300", "True", "160", "2525", "sms_acc" }, new[] { now["TextBox_title"], now["TextBox_memorysize"],
                    now["rblIsDebug"], now["TextBox_thumbnailwidth"], now["TextBox_emails_serviceport"], now["TextBox_sms_account"] });
                SiteProcess.Use(site);
                Assert.Equal("测试标题", SiteConfig.SiteTitle);
                Assert.True(SiteConfig.IsLogDebug);
                // Only the width was changed to 160, so the 150 is the height already stored; the
                // expected format is width*height.
                Assert.Equal("160*150", SiteConfig.ThumbnailSize);
                Assert.Equal("sms_acc", SiteConfig.YmSmsAccount);
                // The memory size saved on this page is read back through WebConfig, not
                // SiteConfig.
                Assert.Equal(300, WebConfig.MemorySize);
            }
            finally
            {
                foreach (string button in new[] { "btnBasic", "btnFunction", "btnAttachment", "btnEmailConfig", "btnSmsConfig" })
                {
                    var f = new Dictionary<string, string>(before);
                    // The snapshot's hidden "__" fields (view state and the like) come from the
                    // page as it was before the saves. Fresh ones from a new GET replace them,
                    // while every visible field keeps its snapshot value.
                    foreach (var kv in Fields(b.Get(Config))) if (kv.Key.StartsWith("__")) f[kv.Key] = kv.Value;
                    f[button] = "x";
                    // Posting the full snapshot under each of the five buttons sends every form's
                    // original values back.
                    b.Post(Config, f);
                }
            }
        }

        [Fact]
        public void ClosedSiteShowsItsMessageAndKeepsTheAdminOpen()
        {
            var b = Admin(site);
            try
            {
                // Closes the site with a cause text that the front page should show.
                Save(b, Config, "btnFunction", "rblState", "SiteClose", "TextBox_siteclosecause", "停机维护");
                // A new Browser has no admin session, so it sees the site as a visitor does.
                string html = new Browser(site).Get("/list.aspx");
                Assert.Contains("网站已关闭", html);
                Assert.Contains("停机维护", html);
                // The admin session still reaches the settings form while the site is closed.
                Assert.Contains("TextBox_web_name", b.Get(Config));
                Save(Admin(site), Config, "btnFunction", "rblState", "SiteOpen");
                Assert.DoesNotContain("网站已关闭", new Browser(site).Get("/list.aspx"));
            }
            finally
            {
                // Reopens the site even when an assertion above failed, so other tests are not
                // left facing a closed site.
                Save(b, Config, "btnFunction", "rblState", "SiteOpen");
            }
            // Runs only if the try block passed. It checks that a handler answers normally again
            // once the site is open.
            Assert.Contains("请从正确的地址登陆", new Browser(site).Get("/tools/return.ashx"));
        }

        [Fact]
        public void CacheManagerDeletesCacheFilesAndRestartsTheApplication()
        {
            // Cache files live under the site root in Logs/Cache; the directory is created in case
            // the site has not made it yet.
            string dir = Path.Combine(site.Root, "Logs", "Cache");
            Directory.CreateDirectory(dir);
            foreach (string name in new[] { "c1.js", "c2.js" }) File.WriteAllText(Path.Combine(dir, name), "x");
            var b = Admin(site);
            // Deletes one file by name. The page then lists what remains in ~/ form, so c2.js must
            // still appear.
            Assert.Contains("~/Logs/Cache/c2.js", b.Get("/admin/systems/manager.aspx?a=clearcachefile&k=c1.js"));
            Assert.False(File.Exists(Path.Combine(dir, "c1.js")));
            // The cache-file button clears the rest, and the page reports a count of 0.
            Assert.Contains("当前总数:0", b.Submit("/admin/systems/manager.aspx", "btnCacheFile", "x"));
            File.WriteAllText(Path.Combine(dir, "c3.js"), "x");
            // Opening clearcache.aspx lists the file it finds and empties the directory, as the
            // next assertion checks.
            Assert.Contains("c3.js", b.Get("/admin/systems/clearcache.aspx"));
            Assert.Empty(Directory.GetFiles(dir));
            Assert.Contains("当前内存已释放", b.Submit("/admin/systems/manager.aspx", "btnMemory", "x"));
            Assert.Contains("应用程序已经重启了", b.Submit("/admin/systems/manager.aspx", "btnReLoad", "x"));
            // Waits up to 30 × 2 s = 60 s for the restarted application to accept a fresh admin
            // login, detected by mainmenu.aspx in the answer.
            for (int i = 0; i < 30; i++)
            {
                Thread.Sleep(2000);
                if (new Browser(site).LoginAdmin().Contains("mainmenu.aspx")) break;
            }
            // The old session b did not survive the restart: its next admin request ends on the
            // login page.
            b.Get("/admin/systems/manager.aspx");
            Assert.EndsWith("/admin/login.aspx", b.LastUri.AbsolutePath.ToLower());
        }

        [Fact]
        public void SqlSnippetsAreAddedEditedAndDeleted()
        {
            var b = Admin(site);
            // Submit posts the given name/value pairs. The key is added as Top_Users and is looked
            // up below as top_users.
            b.Submit("/admin/systems/editsqls.aspx?t=add", "txtSqlKey", "Top_Users", "txtSqlValue", "select top 5 * from [qn_user]", "btnUpdate", "x");
            Assert.Contains("select top 5 * from [qn_user]", b.Get("/admin/systems/sqllist.aspx"));
            b.Submit("/admin/systems/editsqls.aspx?t=edit&name=top_users", "txtSqlValue", "select top 3 * from [qn_user] where id < 10", "btnUpdate", "x");
            Assert.Contains("select top 3 * from [qn_user]", b.Get("/admin/systems/sqllist.aspx"));
            // The stored SQL is shown HTML-encoded inside the textarea, so < appears as &lt;.
            Assert.Contains("where id &lt; 10</textarea>", b.Get("/admin/systems/editsqls.aspx?t=edit&name=top_users"));
            // An empty key and value produce the error page text instead of a saved snippet.
            Assert.Contains("系统异常", b.Submit("/admin/systems/editsqls.aspx?t=add", "txtSqlKey", "", "txtSqlValue", "", "btnUpdate", "x"));
            b.Get("/admin/systems/editsqls.aspx?t=delete&name=top_users");
            Assert.DoesNotContain("top_users", b.Get("/admin/systems/sqllist.aspx"));
        }

        [Fact]
        public void EditorTemplatesAreAddedEditedDeletedAndRestored()
        {
            var b = Admin(site);
            string page = "/admin/systems/fcktemplets.aspx";
            // The html argument is URL-encoded markup, <p>two</p>.
            Assert.Contains("操作成功", b.Get(page + "?action=add&title=two&image=t.gif&description=d&html=%3Cp%3Etwo%3C%2Fp%3E"));
            // Adding with only a title is refused with the error text.
            Assert.Contains("系统异常", b.Get(page + "?action=add&title=two"));
            b.Get(page + "?action=edit&title=two&image=t.gif&description=changed&html=x");
            Assert.Contains("changed", b.Get(page));
            // Deletes a template that the page lists before this test runs; restore below must
            // bring it back.
            b.Get(page + "?action=delete&title=" + WebUtility.UrlEncode("标题与正文"));
            Assert.DoesNotContain("标题与正文", b.Get(page));
            // After restore, the deleted template is listed again and the edited "changed" entry
            // is gone, so restore replaces the list rather than merging with it.
            b.Get(page + "?action=restore");
            string html = b.Get(page);
            Assert.Contains("标题与正文", html);
            Assert.DoesNotContain("changed", html);
        }

        [Fact]
        public void WordFilterIsSavedForTheSiteFilters()
        {
            var b = Admin(site);
            try
            {
                // An image button posts its click coordinates as name.x and name.y, and WebForms
                // uses those to raise the button's click.
                b.Submit("/admin/systems/setstrfilter.aspx", "txtStrfilter", "坏人, 坏{2}蛋", "imgBtnUpdate.x", "1", "imgBtnUpdate.y", "1");
                // Spaces after the commas are not kept in the saved list.
                Assert.Contains("坏人,坏{2}蛋", b.Get("/admin/systems/setstrfilter.aspx"));
                SiteProcess.Use(site);
                // CheckFilters returns false for text that a saved filter hits and true for text
                // that none hits.
                Assert.False(QuareNor.Cms.BLL.Sys.CheckFilters("一个坏小蛋"));
                Assert.True(QuareNor.Cms.BLL.Sys.CheckFilters("好人"));
                // The repeated entry is saved once; the textarea holds only the two distinct
                // filters.
                b.Submit("/admin/systems/setstrfilter.aspx", "txtStrfilter", "坏人, 坏{2}蛋, 坏{2}蛋", "imgBtnUpdate.x", "1", "imgBtnUpdate.y", "1");
                Assert.Contains("坏人,坏{2}蛋</textarea>", b.Get("/admin/systems/setstrfilter.aspx"));
            }
            finally
            {
                // An empty list leaves the site with no filters for other tests.
                b.Submit("/admin/systems/setstrfilter.aspx", "txtStrfilter", "", "imgBtnUpdate.x", "1", "imgBtnUpdate.y", "1");
            }
        }

        static string Upload(Browser b, string path, string argument, string current, string fileName, byte[] data)
        {
            // The base address comes from b.LastUri, so b must already have made a request.
            var req = (HttpWebRequest)WebRequest.Create(b.LastUri.GetLeftPart(System.UriPartial.Authority) + path);
            // Reads the Browser's non-public instance field "cookies" by reflection, so this
            // hand-built request carries the same admin session cookies.
            req.CookieContainer = (CookieContainer)typeof(Browser).GetField("cookies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);
            req.Method = "POST";
            req.ContentType = "multipart/form-data; boundary=qnbound";
            var body = new MemoryStream();
            var w = new StreamWriter(body);
            // These three parts are the gallery's event fields, the same ones the tests post with
            // Browser.Post.
            foreach (var kv in new[] { new[] { "__EVENTTARGET", "ObvalorImageGallery" }, new[] { "__EVENTARGUMENT", argument }, new[] { "__CURRENTPATH", current } })
                w.Write("--qnbound\r\nContent-Disposition: form-data; name=\"" + kv[0] + "\"\r\n\r\n" + kv[1] + "\r\n");
            // The file part is always labelled image/png, whatever data holds, so the server's own
            // checks decide what it is.
            w.Write("--qnbound\r\nContent-Disposition: form-data; name=\"command_UploadFile\"; filename=\"" + fileName + "\"\r\nContent-Type: image/png\r\n\r\n");
            // Flushes the text written so far before the raw bytes go straight into the
            // MemoryStream; otherwise buffered text would land after the file bytes.
            w.Flush();
            body.Write(data, 0, data.Length);
            // Closing boundary; its flush puts it after the file bytes.
            w.Write("\r\n--qnbound--\r\n");
            w.Flush();
            // A StreamWriter built on a Stream writes UTF-8 without a byte-order mark, so names
            // and values go out as UTF-8. A non-success status makes GetResponse throw a
            // WebException.
            using (var s = req.GetRequestStream()) body.WriteTo(s);
            using (var res = req.GetResponse())
            using (var r = new StreamReader(res.GetResponseStream(), Encoding.UTF8)) return r.ReadToEnd();
        }

        [Fact]
        public void MapPickerFileCheckAndImageManager()
        {
            var b = Admin(site);
            // The map picker echoes the s argument into the getElementById call it writes.
            Assert.Contains("getElementById('txtMapLnglat')", b.Get("/admin/systems/updatemaplnglat.aspx?s=txtMapLnglat"));
            // The file check answers "ok" for a file that exists under the site root and "no" for
            // one that does not.
            Assert.Equal("ok", b.Get("/admin/systems/verifyfileajax.aspx?url=/Web.config").Trim());
            Assert.Equal("no", b.Get("/admin/systems/verifyfileajax.aspx?url=/none.txt").Trim());
            string page = "/admin/systems/uploadimage.aspx", dir = Path.Combine(site.Root, "uploadfiles", "test_pics");
            b.Get(page);
            // The gallery is driven by posted events: __EVENTARGUMENT holds "Command:argument" and
            // __CURRENTPATH the folder it applies to.
            b.Post(page, new Dictionary<string, string> { { "__EVENTTARGET", "ObvalorImageGallery" }, { "__EVENTARGUMENT", "CreateFolder:test_pics" }, { "__CURRENTPATH", "/uploadfiles" } });
            Assert.True(Directory.Exists(dir));
            var png = new MemoryStream();
            // A real 300×200 PNG, so the server's image checks and thumbnailing have a valid file
            // to work on.
            using (var bmp = new Bitmap(300, 200)) bmp.Save(png, ImageFormat.Png);
            Assert.Contains("上传成功", Upload(b, page, "UploadImage:true,true", "/uploadfiles/test_pics", "a.png", png.ToArray()));
            // Three arbitrary bytes named .png are rejected by content, not by name.
            Assert.Contains("不是图片类型", Upload(b, page, "UploadImage:false,false", "/uploadfiles/test_pics", "b.png", new byte[] { 1, 2, 3 }));
            Assert.True(File.Exists(Path.Combine(dir, "a_small.png")));
            // A valid image whose name has no extension is rejected.
            Assert.Contains("格式不正确", Upload(b, page, "UploadImage:false,false", "/uploadfiles/test_pics", "noext", png.ToArray()));
            // With the watermark type set to 2 the same upload fails; the finally sets it back to
            // 1.
            Save(b, Config, "btnAttachment", "rblWatermarkType", "2");
            try { Assert.Contains("上传失败", Upload(b, page, "UploadImage:true,true", "/uploadfiles/test_pics", "d.png", png.ToArray())); }
            finally { Save(b, Config, "btnAttachment", "rblWatermarkType", "1"); }
            // an 8-bit GIF takes the watermark with its transparency
            var gif = new MemoryStream();
            using (var bmp = new Bitmap(40, 40)) { using (var g = Graphics.FromImage(bmp)) g.Clear(Color.White); bmp.Save(gif, ImageFormat.Gif); }
            string mark = Path.Combine(dir, "mark.png"), marked = Path.Combine(dir, "w.gif");
            using (var m = new Bitmap(10, 10)) { using (var g = Graphics.FromImage(m)) g.Clear(Color.Blue); m.Save(mark, ImageFormat.Png); }
            // Saving the GIF left the stream at its end, so it is rewound before WaterMark reads
            // it.
            gif.Position = 0;
            var water = new QuareNor.Pack.Imager.WaterMark { WaterImagePath = mark, SavePath = marked, ImgStream = gif, Waterstatus = 5, Transparency = 5, Quality = 80 };
            // SaveImageWater returns "" when it succeeds.
            Assert.Equal("", water.SaveImageWater());
            // The pixel at the image centre is not the mark's plain blue.
            using (var w = new Bitmap(marked)) Assert.NotEqual(Color.Blue.ToArgb(), w.GetPixel(20, 20).ToArgb());
            // Crops a.png in place. From the 300×200 upload, "10,10,50,40" leaves a 50×40 image,
            // so the last two numbers are the width and height of the result.
            b.Post(page, new Dictionary<string, string> { { "__EVENTTARGET", "ObvalorImageGallery" }, { "__EVENTARGUMENT", "CutImage:a.png:10,10,50,40" }, { "__CURRENTPATH", "/uploadfiles/test_pics" } });
            using (var cut = Image.FromFile(Path.Combine(dir, "a.png"))) Assert.Equal(new Size(50, 40), cut.Size);
            // A folder name that climbs out of /uploadfiles must not create a folder at the site
            // root.
            var gallery = new Dictionary<string, string> { { "__EVENTTARGET", "ObvalorImageGallery" }, { "__EVENTARGUMENT", "CreateFolder:../outside9" }, { "__CURRENTPATH", "/uploadfiles" } };
            b.Post(page, gallery);
            Assert.False(Directory.Exists(Path.Combine(site.Root, "outside9")));
            // A copy of the cropped a.png (50×40) placed at the site root; the ../c.png crop must
            // leave it at 50×40 rather than 20×20.
            File.Copy(Path.Combine(dir, "a.png"), Path.Combine(site.Root, "c.png"));
            gallery["__EVENTARGUMENT"] = "CutImage:../c.png:0,0,20,20";
            b.Post(page, gallery);
            using (var cut = Image.FromFile(Path.Combine(site.Root, "c.png"))) Assert.Equal(new Size(50, 40), cut.Size);
            gallery["__EVENTARGUMENT"] = "GoToFolder:/";
            // Going to "/" must not list the site's bin folder.
            Assert.DoesNotContain(">bin</div>", b.Post(page, gallery));
            gallery["__EVENTARGUMENT"] = "";
            // A current path that climbs above /uploadfiles must not list bin either.
            gallery["__CURRENTPATH"] = "/uploadfiles/..";
            Assert.DoesNotContain(">bin</div>", b.Post(page, gallery));
            gallery["__EVENTARGUMENT"] = "CreateFolder:a'b";
            gallery["__CURRENTPATH"] = "/uploadfiles";
            // A folder name containing a quote is not echoed back in the page.
            Assert.DoesNotContain("a'b", b.Post(page, gallery));
            gallery["__EVENTARGUMENT"] = "";
            gallery["__CURRENTPATH"] = "/uploadfiles/a'b";
            // A current path with a quote is echoed only inside a single-quoted value, with the
            // quote encoded as &#39;.
            Assert.Contains("value='/uploadfiles/a&#39;b'", b.Post(page, gallery));
            // Deleting the test folder removes it along with the images made above.
            b.Post(page, new Dictionary<string, string> { { "__EVENTTARGET", "ObvalorImageGallery" }, { "__EVENTARGUMENT", "DeleteFolder:test_pics" }, { "__CURRENTPATH", "/uploadfiles" } });
            Assert.False(Directory.Exists(dir));
        }

        [Fact]
        public void RewriteRuleAddedHereRewritesAtOnce()
        {
            var b = Admin(site);
            var anon = new Browser(site);
            // Before the rule exists, the address has no page, and the anonymous Browser gets 404.
            anon.Get("/key-uploadfile.aspx");
            Assert.Equal(404, anon.Status);
            // $1 is the word captured by the pattern, so /key-uploadfile.aspx is served by
            // tools/return.ashx?type=uploadfile.
            b.Submit("/admin/urlrewrite/add.aspx", "txtName", "upload_key", "txtPattern", "^/key-(\\w+)\\.aspx$", "txtPage", "tools/return.ashx",
                "txtQuerystring", "type=$1", "rblRequestargs", "2", "btnAdd", "x");
            // The rule works at once for the anonymous session, with no restart, and the handler
            // gives its answer for type uploadfile.
            Assert.Contains("您的账号已过期", anon.Get("/key-uploadfile.aspx"));
            // A second rule with the same name is refused with the error text.
            Assert.Contains("系统异常", b.Submit("/admin/urlrewrite/add.aspx", "txtName", "upload_key", "txtPattern", "x", "txtPage", "y",
                "txtQuerystring", "z", "rblRequestargs", "2", "btnAdd", "x"));
            b.Submit("/admin/urlrewrite/edit.aspx?name=upload_key", "txtName", "upload_key", "txtPattern", "^/k2-(\\w+)\\.aspx$", "txtPage", "tools/return.ashx",
                "txtQuerystring", "type=$1", "rblRequestargs", "2", "btnEdit", "x");
            Assert.Contains("^/k2-", b.Get("/admin/urlrewrite/list.aspx"));
            // After the edit, /k2-uploadimage.aspx maps to type=uploadimage.
            Assert.Contains("您的账号已过期", anon.Get("/k2-uploadimage.aspx"));
            b.Get("/admin/urlrewrite/list.aspx?t=delete&name=upload_key");
            anon.Get("/k2-uploadimage.aspx");
            // Once the rule is deleted, the address is 404 again.
            Assert.Equal(404, anon.Status);
        }

        [Fact]
        public void EnablingAPluginRunsItsInsqlAndDisablingItsUnsql()
        {
            TestConfig.Use(site);
            // The shipped text is kept so the finally block can restore the file exactly.
            string file = Path.Combine(site.Root, "Xml_Data", "plugin.config"), shipped = File.ReadAllText(file);
            // Appends a plug-in entry, not yet set up, whose insql creates qn_plugin_t and whose
            // unsql drops it.
            File.WriteAllText(file, shipped.Replace("</configs>", "<plugitem name=\"Test.Plugin\"><plug setuped=\"false\" configfile=\"t.config\" assversion=\"1.0\" "
                + "filename=\"QuareNor.Cms.Web.dll\">测试插件</plug><text>t</text><backstage><menu></menu></backstage>"
                + "<insql><sql>CREATE TABLE [dbo].[qn_plugin_t] ([id] [int] IDENTITY (1, 1) NOT NULL , [name] [nvarchar] (50) NULL ) ON [PRIMARY]</sql></insql>"
                + "<unsql><sql>DROP TABLE [dbo].[qn_plugin_t]</sql></unsql></plugitem></configs>"));
            try
            {
                var b = Admin(site);
                Assert.Contains("测试插件", b.Get("/admin/app/list.aspx"));
                Assert.Contains("已启用", b.Get("/admin/app/list.aspx?t=enable&name=Test.Plugin"));
                // Enabling ran the insql: the table exists and is empty.
                Assert.Equal(0, DbHelper.GetDataTable("select * from [qn_plugin_t]").Rows.Count);
                // Enabling also rewrites plugin.config with setuped="true".
                Assert.Contains("setuped=\"true\"", File.ReadAllText(file));
                b.Get("/admin/app/list.aspx?t=disable&name=Test.Plugin");
                // Disabling ran the unsql; sysobjects no longer lists the table.
                Assert.False(DbHelper.Exists("select count(1) from sysobjects where id = object_id(N'[qn_plugin_t]')"));
            }
            finally
            {
                File.WriteAllText(file, shipped);
            }
        }

        [Fact]
        public void ReturnRegistersAnUploadKeyWithTheImageServer()
        {
            var b = Admin(site);
            // The current interface key, saved back in the finally block.
            string key = Fields(b.Get(Config))["TextBox_admininterfacekey"];
            try
            {
                Save(b, Config, "btnAttachment", "rblFileservice", "1");
                // With the file service on, an admin asking for uploadimage gets a JSON answer
                // with a 32-hex-digit key.
                Assert.Matches("\"success\": true, \"error\": \"null\", \"key\": \"[0-9a-f]{32}\"", b.Get("/tools/return.ashx?type=uploadimage"));
                // A visitor with no session gets the same message as the admin receives for
                // uploadfile on the next line.
                Assert.Contains("您的账号已过期", new Browser(site).Get("/tools/return.ashx?type=uploadattach"));
                Assert.Contains("您的账号已过期", b.Get("/tools/return.ashx?type=uploadfile"));
                // Without a type, the handler gives a different message.
                Assert.Contains("请从正确的地址登陆", b.Get("/tools/return.ashx"));
                Save(b, Config, "btnFunction", "TextBox_admininterfacekey", "");
                // With the interface key emptied, the handler answers with a registration error.
                Assert.Contains("服务注册错误", b.Get("/tools/return.ashx?type=uploadattach"));
            }
            finally
            {
                // The key goes back first, then the file service is switched off again.
                Save(b, Config, "btnFunction", "TextBox_admininterfacekey", key);
                Save(b, Config, "btnAttachment", "rblFileservice", "0");
            }
        }
    }
}
