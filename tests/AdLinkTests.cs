/*
 * Drives the admin pages for ad classes, ads, friend links, and e-mail and SMS templates through a
 * logged-in Browser. Each test checks the results in the returned HTML and directly in the
 * database through Value. Each test makes records under its own names and finds their ids with
 * max(id) on that name. Most tests end by deleting a record and asserting that its row is gone.
 * The class belongs to the xUnit collection "site", so it shares one InstalledSite fixture with
 * the other classes there and never runs in parallel with them.
 */
using System.Text.RegularExpressions;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>Ads, friend links, e-mail and SMS templates in the admin.</summary>
    [Collection("site")]
    public class AdLinkTests
    {
        readonly InstalledSite site;
        /// <summary>
        /// xUnit builds a new instance for every test, so TestConfig.Use(site) runs again before
        /// each test.
        /// </summary>
        public AdLinkTests(InstalledSite site) { this.site = site; TestConfig.Use(site); }

        /// <summary>
        /// A null result stays null, so the deletion checks pass only when DbHelper.GetSingle gives
        /// null for a query without a row. The SQL is built by concatenation, so the names used in
        /// these tests contain no single quotes.
        /// </summary>
        static string Value(string sql) { object o = DbHelper.GetSingle(sql); return o == null ? null : o.ToString(); }

        /// <summary>
        /// Each call opens a fresh browser session and logs it in as admin, so tests do not share
        /// cookies.
        /// </summary>
        static Browser Admin(InstalledSite site) { var b = new Browser(site); b.LoginAdmin(); return b; }

        /// <summary>Adds a class through the one-form class page and returns its id.</summary>
        static string AddClass(Browser b, string page, string table, string name)
        {
            b.Submit(page, "txtClsname", name, "btnAdd", "添加");
            // max(id) picks the newest class when an earlier run left one with the same name.
            return Value("select max(id) from " + table + " where name='" + name + "'");
        }

        /// <summary>Adds an ad through ad/add.aspx (blank times mean no limit) and returns its id.</summary>
        static string AddAd(Browser b, string classId, string type, string description, params string[] more)
        {
            // The default form has blank start and end times (no limit), a 300×100 size and order
            // 0. The file path ends in .swf for type "1" and in .gif for any other type.
            var f = new System.Collections.Generic.List<string> { "ddlMenu", classId, "rblAdType", type, "txtDescription", description,
                "txtFilepath", "/upload/a." + (type == "1" ? "swf" : "gif"), "txtTargetUrl", "", "txtStarttime", "", "txtEndtime", "", "txtTargetid", "ad_top",
                "txtWidth", "300", "txtHeight", "100", "txtCodestr", "<b>" + description + "</b>", "txtOrder", "0", "btnAdd", "添加" };
            // Each name in more must be one of the default field names, and the value after it is
            // replaced. For example, "txtOrder", "" finds txtOrder at index 22 and blanks the "0"
            // at index 23.
            for (int i = 0; i < more.Length; i += 2) f[f.IndexOf(more[i]) + 1] = more[i + 1];
            b.Submit("/admin/ad/add.aspx", f.ToArray());
            return Value("select max(id) from qn_ad where description='" + description + "'");
        }

        [Fact]
        public void AdClassIsAddedRenamedAndDeleted()
        {
            var b = Admin(site);
            string id = AddClass(b, "/admin/adclass/list.aspx", "qn_ad_class", "广告分类测试");
            Assert.Equal("添加成功！", CommentFormTests.Message(b));
            b.Submit("/admin/adclass/list.aspx", "ddlMenu", id, "txtClsname", "广告分类改名", "btnUpdate", "改名");
            Assert.Contains(">广告分类改名</option>", b.Get("/admin/adclass/list.aspx"));
            b.Submit("/admin/adclass/list.aspx", "ddlMenu", id, "btnDelete", "删除");
            Assert.Equal("删除成功！", CommentFormTests.Message(b));
            Assert.Null(Value("select name from qn_ad_class where id=" + id));
        }

        [Fact]
        public void AdIsAddedListedEditedAndDeleted()
        {
            var b = Admin(site);
            string cls = AddClass(b, "/admin/adclass/list.aspx", "qn_ad_class", "广告列表测试");
            string id = AddAd(b, cls, "2", "列表广告");
            // The class page answers with a full-width exclamation mark, but the ad pages use an
            // ASCII one; Assert.Equal needs the exact text.
            Assert.Equal("添加成功!", CommentFormTests.Message(b));
            AddAd(b, cls, "2", "空排序广告", "txtOrder", "");
            // An ad saved with a blank order must be stored as 0.
            Assert.Equal("0", Value("select [order] from qn_ad where description='空排序广告'"));
            Assert.Contains("列表广告", b.Get("/admin/ad/list.aspx?class_id=" + cls));
            cls = AddClass(b, "/admin/adclass/list.aspx", "qn_ad_class", "广告改类测试");
            // The edit moves the ad to a new class and changes its file path and size to 200×50,
            // with the code field left blank.
            b.Submit("/admin/ad/edit.aspx?id=" + id, "ddlMenu", cls, "rblAdType", "2", "txtDescription", "列表广告", "txtFilepath", "/upload/b.gif", "txtTargetUrl", "",
                "txtStarttime", "", "txtEndtime", "", "txtTargetid", "ad_top", "txtWidth", "200", "txtHeight", "50", "txtCodestr", "", "txtOrder", "3", "btnModify", "保存");
            Assert.Equal("修改成功!", CommentFormTests.Message(b));
            // For an image ad, the stored code is rebuilt from the new path and size rather than
            // kept from the add.
            Assert.Contains("<img src=\"/upload/b.gif\" width=\"200\" height=\"50\"", Value("select code from qn_ad where id=" + id));
            string html = b.Get("/admin/ad/list.aspx?class_id=" + cls);
            // Finds the name of the row checkbox (ending in ID_list) that is directly followed by
            // an input holding this ad's id, so the batch delete ticks only that row.
            string box = Regex.Match(html, "name=\"([^\"]+ID_list)\"[^>]*/><input[^>]*value=\"" + id + "\"").Groups[1].Value;
            // An image submit button posts its click point as name.x and name.y, which is how the
            // page sees that the batch-delete button was pressed.
            b.Submit("/admin/ad/list.aspx?class_id=" + cls, box, "on", "ImageButton_all_del.x", "1", "ImageButton_all_del.y", "1");
            Assert.Equal("批量删除<b>1</b>条信息成功！", CommentFormTests.Message(b));
            Assert.Null(Value("select id from qn_ad where id=" + id));
        }

        [Fact]
        public void AdCodeFollowsTheAdType()
        {
            var b = Admin(site);
            string cls = AddClass(b, "/admin/adclass/list.aspx", "qn_ad_class", "广告类型测试");
            // For type "0" (code ad), the stored code is exactly the txtCodestr text.
            Assert.Equal("<b>代码广告</b>", Value("select code from qn_ad where id=" + AddAd(b, cls, "0", "代码广告")));
            string flash = Value("select code from qn_ad where id=" + AddAd(b, cls, "1", "Flash广告", "txtTargetUrl", "http://example.com/"));
            Assert.Contains("<param name=\"movie\" value=\"/upload/a.swf\">", flash);
            Assert.Contains("<a href=\"http://example.com/\" title=\"Flash广告\" target=\"_blank\">", flash);
            string image = Value("select code from qn_ad where id=" + AddAd(b, cls, "2", "图片广告"));
            Assert.Contains("<img src=\"/upload/a.gif\" width=\"300\" height=\"100\" border=\"0\">", image);
            // An image ad's code is built from the file and size alone, and the typed code text is
            // left out.
            Assert.DoesNotContain("<b>图片广告</b>", image);
        }

        [Fact]
        public void BannerScriptLeavesOutExpiredAds()
        {
            var b = Admin(site);
            string cls = AddClass(b, "/admin/adclass/list.aspx", "qn_ad_class", "横幅测试");
            // This ad's time window includes the present, so it must appear in the script.
            AddAd(b, cls, "0", "在期广告", "txtStarttime", "2001-01-01", "txtEndtime", "2099-01-01");
            // An end time in the past must keep this ad out, even though its start time is blank.
            AddAd(b, cls, "0", "过期广告", "txtEndtime", "2001-01-01");
            // A browser that is not logged in fetches the script, as a visitor's page would.
            string js = new Browser(site).Get("/tools/adbanner.ashx?class_id=" + cls);
            Assert.StartsWith("var plugad_gtime=new Date(", js);
            Assert.Contains("<b>在期广告</b>", js);
            Assert.DoesNotContain("过期广告", js);
        }

        [Fact]
        public void FriendLinkIsAddedListedByClassEditedAndDeleted()
        {
            var b = Admin(site);
            string cls = AddClass(b, "/admin/friendlinkclass/list.aspx", "qn_friendlink_class", "链接分类测试");
            b.Submit("/admin/friendlink/add.aspx", "ddlMenu", cls, "txtTargetUrl", "http://a.example/", "txtContent", "链接测试", "txtDescription", "", "txtOrder", "", "btnAdd", "添加");
            Assert.Equal("添加链接成功!", CommentFormTests.Message(b));
            string id = Value("select max(id) from qn_friendlink where text='链接测试'");
            Assert.Contains("链接测试", b.Get("/admin/friendlink/list.aspx?class_id=" + cls));
            b.Submit("/admin/friendlink/edit.aspx?id=" + id, "ddlMenu", cls, "txtTargetUrl", "http://b.example/", "txtContent", "链接测试", "txtDescription", "", "txtOrder", "2", "btnModify", "保存");
            Assert.Equal("http://b.example/", Value("select target_url from qn_friendlink where id=" + id));
            // Friend links are deleted by a plain GET with t=delete, with no form post.
            b.Get("/admin/friendlink/list.aspx?t=delete&id=" + id);
            Assert.Null(Value("select id from qn_friendlink where id=" + id));
        }

        [Fact]
        public void EmailTempletIsAddedEditedAndDeleted()
        {
            var b = Admin(site);
            b.Submit("/admin/emailtemplet/add.aspx", "txtEmail", "mail_test", "txtTitle", "欢迎", "fckBox", "<p>你好</p>", "btnUpdate", "保存");
            string id = Value("select max(id) from qn_email_templet where tmpname='mail_test'");
            Assert.Contains("mail_test", b.Get("/admin/emailtemplet/list.aspx"));
            // The editor shows the saved HTML encoded inside its textarea, while the next check
            // shows that the database holds it raw.
            Assert.Contains("&lt;p&gt;你好&lt;/p&gt;</textarea>", b.Get("/admin/emailtemplet/edit.aspx?id=" + id));
            b.Submit("/admin/emailtemplet/edit.aspx?id=" + id, "txtEmail", "mail_test", "txtTitle", "欢迎光临", "fckBox", "<p>您好</p>", "btnUpdate", "保存");
            Assert.Equal("<p>您好</p>", Value("select content from qn_email_templet where id=" + id));
            b.Get("/admin/emailtemplet/list.aspx?t=delete&id=" + id);
            Assert.Null(Value("select id from qn_email_templet where id=" + id));
        }

        [Fact]
        public void SmsTempletEditSavesTheRecordItEdits()
        {
            var b = Admin(site);
            b.Submit("/admin/smstemplet/add.aspx", "txtName", "sms_test", "txtMobiles", "13800000000", "txtContent", "已发货", "btnUpdate", "保存");
            string id = Value("select max(id) from qn_sms_templet where tmpname='sms_test'");
            Assert.Contains("sms_test", b.Get("/admin/smstemplet/list.aspx"));
            // The edit posts to the page of the same id, and the check reads that id back, so
            // saving into another record would fail the test.
            b.Submit("/admin/smstemplet/edit.aspx?id=" + id, "txtName", "sms_test", "txtMobiles", "13900000000", "txtContent", "已签收", "btnUpdate", "保存");
            Assert.Equal("已签收", Value("select content from qn_sms_templet where id=" + id));
            b.Get("/admin/smstemplet/list.aspx?t=delete&id=" + id);
            Assert.Null(Value("select id from qn_sms_templet where id=" + id));
        }
    }
}
