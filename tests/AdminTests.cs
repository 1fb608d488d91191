/*
 * Covers admin login and logout, the shell and info pages, the message back link, and password
 * changes. Each test drives a Browser against the installed site and checks redirects, alert
 * scripts and rows in the admin tables. AddAdmin and Message are shared with AdminRightsTests:
 * AddAdmin inserts an account with an MD5 password straight into qn_adminer, and Message recovers
 * the text message.aspx received in its query string. Most tests use the Browser's default admin
 * login; tests about one account insert their own row first.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using QuareNor.Database.Common.Simple;
using QuareNor.Safe;
using Xunit;

namespace QuareNor.Tests
{
    [Collection("site")]
    public class AdminTests
    {
        readonly InstalledSite site;
        public AdminTests(InstalledSite site) { this.site = site; TestConfig.Use(site); }

        /// <summary>Puts an admin account of the tests' own straight into the table.</summary>
        internal static void AddAdmin(string name, string password, int isavailable)
        {
            // no and username are both set to the name. The password is stored as Encrypter.MD5 of
            // the plain text, so LoginAdmin with the same plain password matches. isavailable 0
            // gives the disabled account that DisabledAccountIsRefused expects.
            DbHelper.ExecuteSql("insert into [qn_adminer]([no],[username],[password],[power],[isavailable]) values('" + name + "','" + name + "','" + Encrypter.MD5(password) + "','0'," + isavailable + ")");
        }

        /// <summary>The text ShowMessager sent to message.aspx: the redirect carries it as raw UTF-8, which the client read as Latin-1.</summary>
        internal static string Message(Browser b)
        {
            // The unescaped query is a string of Latin-1 characters. Code page 28591 maps each
            // character back to its single byte, and those bytes are decoded as UTF-8; the three
            // bytes of 成, read as three characters, become 成 again.
            return Encoding.UTF8.GetString(Encoding.GetEncoding(28591).GetBytes(Uri.UnescapeDataString(b.LastUri.Query)));
        }

        [Fact]
        public void AdminLogsInToTheShellAndOut()
        {
            var b = new Browser(site);
            string html = b.LoginAdmin();
            Assert.EndsWith("/admin/default.aspx", b.LastUri.AbsolutePath.ToLower());
            // The shell frames mainmenu.aspx, which holds the menu script read next.
            Assert.Contains("src=\"mainmenu.aspx\"", html);
            string menu = b.Get("/admin/mainmenu.aspx");
            Assert.Contains("var menu", menu);
            // Every "./"-relative url in the menu is opened and must answer 200, so a menu entry
            // to a missing or failing page fails this test.
            foreach (Match m in Regex.Matches(menu, "\"url\": \"\\./([^\"]+)\""))
            {
                b.Get("/admin/" + m.Groups[1].Value);
                Assert.True(b.Status == 200, m.Value + " answered " + b.Status);
            }
            b.Get("/admin/logout.aspx");
            b.Get("/admin/default.aspx");
            // After logout, the shell page sends the visitor back to the login page.
            Assert.EndsWith("/admin/login.aspx", b.LastUri.AbsolutePath.ToLower());
        }

        [Fact]
        public void InfoPageShowsMemoryAndTheTablesWithTheirColumns()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            string html = b.Get("/admin/info.aspx");
            // The memory row shows a percentage, then total and available physical memory with a
            // unit such as B, KB or MB.
            Assert.Matches("内存使用率</td><td>\\d+ %</td><td>物理内存\\(总/可用\\)</td><td>[\\d.]+ [KM]?B /", html);
            // Table columns are listed with full-width spaces around each comma, starting with id,
            // no, username and password.
            Assert.Contains(">qn_adminer</td><td style=\"word-break:break-all;\">　id　,　no　,　username　,　password　,", html);
            // Tables whose names start with sqlite_ must not appear in the list.
            Assert.DoesNotContain("sqlite_", html);
        }

        [Fact]
        public void MessagePageLinksBackToThePageThatShowedIt()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            string page = "/admin/urlrewrite/list.aspx?t=delete&name=none";
            // The message page's back link is the full URL of the page that showed it, with &
            // HTML-encoded.
            Assert.Contains("href=\"" + site.Url(page).Replace("&", "&amp;") + "\"", b.Get(page));
        }

        [Fact]
        public void WrongCaptchaIsRefused()
        {
            var b = new Browser(site);
            // Fetching the captcha image sets b.Captcha; appending x makes sure the posted answer
            // is wrong.
            b.Get("/tools/verifyimager.ashx");
            string html = b.Submit("/admin/login.aspx", "username", "admin", "password", "888888", "captcha", b.Captcha + "x", "btnSubmit", "登录");
            Assert.Contains("alert(\"验证码错误！\")", html);
            b.Get("/admin/default.aspx");
            // The refused login leaves no session, so the shell still redirects to the login page.
            Assert.EndsWith("/admin/login.aspx", b.LastUri.AbsolutePath.ToLower());
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Assert.Contains("alert(\"用户名或密码错误！\")", new Browser(site).LoginAdmin("admin", "wrong"));
        }

        [Fact]
        public void DisabledAccountIsRefused()
        {
            AddAdmin("lock3", "pass3", 0);
            // The account exists with the right password, so only its disabled flag can cause this
            // alert.
            Assert.Contains("alert(\"您的帐号已禁用！\")", new Browser(site).LoginAdmin("lock3", "pass3"));
        }

        [Fact]
        public void AnonymousVisitorIsSentToTheLogin()
        {
            var b = new Browser(site);
            foreach (string page in new[] { "/admin/info.aspx", "/admin/systems/modifypass.aspx" })
            {
                b.Get(page);
                Assert.EndsWith("/admin/login.aspx", b.LastUri.AbsolutePath.ToLower());
            }
        }

        [Fact]
        public void LoginWritesTheAdminLog()
        {
            string count = "select count(1) from [qn_adminer_log] where [username]='admin' and [action]='后台登陆'";
            // Counts before and after instead of from zero, because other tests' logins add to the
            // same table.
            int before = int.Parse(DbHelper.GetSingle(count).ToString());
            new Browser(site).LoginAdmin();
            Assert.Equal(before + 1, int.Parse(DbHelper.GetSingle(count).ToString()));
        }

        [Fact]
        public void AdminChangesItsPassword()
        {
            AddAdmin("pass3", "old3", 1);
            var b = new Browser(site);
            b.LoginAdmin("pass3", "old3");
            string page = "/admin/systems/modifypass.aspx";
            // Three submits in turn: wrong old password, mismatched repeat, then a valid change;
            // each is answered through the message page.
            b.Submit(page, "txtOldPass", "bad", "txtNewPass", "new3", "txtRePass", "new3", "btnUpdate", "修改");
            Assert.Contains("原密码错误", Message(b));
            b.Submit(page, "txtOldPass", "old3", "txtNewPass", "new3", "txtRePass", "other", "btnUpdate", "修改");
            Assert.Contains("不一致", Message(b));
            b.Submit(page, "txtOldPass", "old3", "txtNewPass", "new3", "txtRePass", "new3", "btnUpdate", "修改");
            Assert.Contains("密码修改成功", Message(b));
            // After the change, the old password must be refused and the new one accepted.
            Assert.Contains("用户名或密码错误", new Browser(site).LoginAdmin("pass3", "old3"));
            var n = new Browser(site);
            n.LoginAdmin("pass3", "new3");
            Assert.EndsWith("/admin/default.aspx", n.LastUri.AbsolutePath.ToLower());
        }
    }
}
