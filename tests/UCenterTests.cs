/*
 * Tests the member centre under /ucenter and its admin pages. Apps.Enable, called from every
 * UCenterTests constructor, runs the insql of each plug-in not yet marked set up and marks it in
 * plugin.config. It then starts an SMTP server and the gateway script on the ports that
 * site.config and plugin.config name; a lock and the done flag make this happen once per test
 * process. Register, LoginMember and NewMember fill in the real forms, using the captcha the
 * Browser holds after fetching the image handler. The tests then check pages, the mail directory
 * and rows in qn_user, ucl_grade and ucl_message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>
    /// Enables every plug-in on the test site once, as /admin/app/ does (their insql, then
    /// setuped="true"), and starts the SMTP server and the gateway stand-in at the addresses the site's settings name.
    /// The site reads plugin.config once: call this before the first request that touches an app.
    /// </summary>
    public static class Apps
    {
        /// <summary>
        /// Serialises Enable across test classes that construct at the same time.
        /// </summary>
        static readonly object gate = new object();
        /// <summary>
        /// Set only after both servers are up. If an assertion throws inside the lock, it stays
        /// false and the next constructor tries again.
        /// </summary>
        static bool done;
        /// <summary>
        /// The aiosmtpd Mailbox handler writes each received message into this Maildir, with new
        /// messages in its "new" subfolder.
        /// </summary>
        public static readonly string MailDir = Path.Combine(Path.GetTempPath(), "quarenor-mail");

        public static void Enable(InstalledSite site)
        {
            TestConfig.Use(site);
            lock (gate)
            {
                if (done) return;
                string file = Path.Combine(site.Root, "Xml_Data", "plugin.config");
                var doc = new XmlDocument();
                doc.Load(file);
                foreach (XmlNode item in doc.SelectNodes("/configs/plugitem"))
                {
                    // Each plugitem must have a plug element carrying a setuped attribute; items
                    // already marked "true" are left alone.
                    XmlAttribute setuped = item.SelectSingleNode("plug").Attributes["setuped"];
                    if (setuped.Value == "true") continue;
                    var sqls = new List<string>();
                    foreach (XmlNode sql in item.SelectNodes("insql/sql")) sqls.Add(sql.InnerText.Trim());
                    string error = "";
                    // All of an item's statements go to ExecuteSqlTran in one call. The assertion
                    // shows the returned error text when the result is not positive. Items with no
                    // insql pass without touching the database.
                    Assert.True(sqls.Count == 0 || DbHelper.ExecuteSqlTran(sqls, out error) > 0, error);
                    setuped.Value = "true";
                }
                // The file is written once, after every item is marked.
                doc.Save(file);
                var siteConfig = new XmlDocument();
                siteConfig.Load(Path.Combine(site.Root, "Xml_Data", "site.config"));
                // aiosmtpd runs as a module: -n keeps it from switching user, -l sets the listen
                // address, and -c picks the Mailbox handler with MailDir as its folder. Serve
                // replaces {0} with the port.
                Serve(int.Parse(siteConfig.SelectSingleNode("/configs/emails/serviceport").InnerText),
                    "-m aiosmtpd -n -l 127.0.0.1:{0} -c aiosmtpd.handlers.Mailbox '" + MailDir + "'");
                // The gateway's port is taken from the notifyqueryurl found anywhere in
                // plugin.config. A URL without an explicit port gives the scheme's default.
                Serve(new Uri(doc.SelectSingleNode("//notifyqueryurl").InnerText).Port,
                    "'" + Path.Combine(Site.RepoRoot, "stubs", "Alipay", "gateway.py") + "' {0}");
                done = true;
            }
        }

        /// <summary>
        /// Starts a python3 server on the port unless one listens there already (another test run's); a shell
        /// beside it ends it when this test process is gone.
        /// </summary>
        static void Serve(int port, string args)
        {
            // If something already accepts connections on the port, it is reused and nothing is
            // started.
            if (Listening(port)) return;
            // The shell starts the server in the background and records its pid. It then polls
            // with kill -0 until this test process no longer exists, and kills the server. Paths
            // are single-quoted inside the double-quoted -c argument.
            string cmd = "/usr/bin/python3 " + string.Format(args, port) + " & p=$!; while kill -0 "
                + Process.GetCurrentProcess().Id + " 2>/dev/null; do sleep 1; done; kill $p";
            Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + cmd + "\"") { UseShellExecute = false });
            // Waits at most 50 × 200 ms = 10 s for the port to open.
            for (int i = 0; i < 50 && !Listening(port); i++) Thread.Sleep(200);
            Assert.True(Listening(port), "no server on port " + port);
        }

        static bool Listening(int port)
        {
            // Something is listening when a loopback TCP connection succeeds; a refused connection
            // throws SocketException.
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }
    }

    [Collection("site")]
    public class UCenterTests
    {
        readonly InstalledSite site;
        /// <summary>
        /// Enable returns at once after its first successful run.
        /// </summary>
        public UCenterTests(InstalledSite site) { this.site = site; Apps.Enable(site); }

        /// <summary>Registers a member at /ucenter/register.aspx with the captcha the image handler drew; returns the page's answer.</summary>
        public static string Register(Browser b, string name, string password = "pass123", bool captcha = true)
        {
            // With captcha false, no image is fetched and the code is sent empty.
            if (captcha) b.Get("/tools/verifyimager.ashx");
            return b.Submit("/ucenter/register.aspx", "userName", name, "nickname", name, "email", name + "@localhost",
                "password", password, "comfirmPassword", password, "verifyCode", captcha ? b.Captcha : "", "ibtnSubmit", "注册");
        }

        /// <summary>Logs a member in at /ucenter/login.aspx with the captcha the image handler drew.</summary>
        public static string LoginMember(Browser b, string name, string password = "pass123", bool remember = false)
        {
            b.Get("/tools/verifyimager.ashx");
            var f = new List<string> { "txtUserName", name, "txtPassword", password, "txtVerifyCode", b.Captcha, "ibtnSubmit", "登录" };
            // A checked checkbox without a value attribute is posted as "on".
            if (remember) f.AddRange(new[] { "cbxRsistent", "on" });
            return b.Submit("/ucenter/login.aspx", f.ToArray());
        }

        /// <summary>A new member, logged in.</summary>
        public static Browser NewMember(Site site, out string name)
        {
            var b = new Browser(site);
            name = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Register(b, name);
            LoginMember(b, name);
            return b;
        }

        static object User(string name, string column)
        {
            // Returns the given column of the first row whose username matches, as GetSingle
            // returns it.
            return DbHelper.GetSingle("select top 1 [" + column + "] from [qn_user] where [username]='" + name + "'");
        }

        [Fact]
        public void RegisteredMemberGetsTheWelcomeMailAndLogsIn()
        {
            // The welcome mail needs email template 1. It is inserted only when missing, so
            // repeated runs do not duplicate it.
            if (!DbHelper.Exists("select count(1) from [qn_email_templet] where [id]=1"))
                DbHelper.ExecuteSql("insert into [qn_email_templet]([id],[tmpname],[title],[content]) values(1,'reg','欢迎注册{webname}','{username}，欢迎！{linkurl}')");
            var b = new Browser(site);
            string name = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string html = Register(b, name);
            Assert.Contains("alert(\"注册成功!\")", html);
            string mail = "";
            // Polls 50 times at 200 ms intervals, sleeping after each pass. Each pass scans the
            // Maildir's new messages for one addressed to this member.
            for (int i = 0; i < 50 && mail == ""; i++, Thread.Sleep(200))
                foreach (string f in Directory.GetFiles(Path.Combine(Apps.MailDir, "new")))
                    if (File.ReadAllText(f).Contains("To: " + name + "@localhost")) mail = f;
            Assert.NotEqual("", mail);

            html = LoginMember(b, name);
            // A successful member login ends on /ucenter/index.aspx.
            Assert.EndsWith("/ucenter/index.aspx", b.LastUri.AbsolutePath);
            Assert.Contains("个性签名", html);
        }

        [Fact]
        public void RegistrationRefusesATakenOrNumericNameAndAnEmptyCaptcha()
        {
            string name;
            NewMember(site, out name);
            // Registering a name that already exists fails.
            Assert.Contains("alert(\"注册失败!\")", Register(new Browser(site), name));
            Assert.Contains("注册失败，验证码错误！", Register(new Browser(site), name + "c", captcha: false));
            Assert.Equal(0, Convert.ToInt32(DbHelper.GetSingle("select count(1) from [qn_user] where [username]='" + name + "c'")));
            // A 9-digit all-numeric name is refused.
            string digits = new Random().Next(100000000, 999999999).ToString();
            Assert.Contains("alert(\"注册失败!\")", Register(new Browser(site), digits));
            // A name with a quote is refused as well.
            Assert.Contains("alert(\"注册失败!\")", Register(new Browser(site), "o'" + name));
            // The original member still has exactly one row.
            Assert.Equal(1, Convert.ToInt32(DbHelper.GetSingle("select count(1) from [qn_user] where [username]='" + name + "'")));
        }

        [Fact]
        public void LoginRefusesAWrongCaptchaOrPassword()
        {
            string name;
            NewMember(site, out name);
            var b = new Browser(site);
            // The image is fetched so the session holds a code, but "nope" is sent instead.
            b.Get("/tools/verifyimager.ashx");
            Assert.Contains("登录失败，验证码错误！", b.Submit("/ucenter/login.aspx", "txtUserName", name, "txtPassword", "pass123",
                "txtVerifyCode", "nope", "ibtnSubmit", "登录"));
            // LoginMember sends the right code, so here only the password is wrong.
            Assert.Contains("登录失败，用户名或密码错误！", LoginMember(b, name, "wrong"));
            // A fresh Browser that never fetched the image and sends an empty code also gets the
            // captcha message.
            Assert.Contains("登录失败，验证码错误！", new Browser(site).Submit("/ucenter/login.aspx", "txtUserName", name, "txtPassword", "pass123",
                "txtVerifyCode", "", "ibtnSubmit", "登录"));
            var admin = new Browser(site);
            admin.LoginAdmin();
            // After SaveSettings puts this name in its list, the correct password gets the same
            // refusal as a wrong one. The second call empties the list again.
            MemberAdminTests.SaveSettings(admin, "locked_a," + name, "1");
            Assert.Contains("登录失败，用户名或密码错误！", LoginMember(b, name));
            MemberAdminTests.SaveSettings(admin, "", "1");
        }

        [Fact]
        public void TheRememberMeCookieLogsTheMemberInAgain()
        {
            string name;
            NewMember(site, out name);
            LoginMember(new Browser(site), name, remember: true);
            // The pass_code written by the remember-me login.
            string code = (string)User(name, "pass_code");

            // a later visit: no session, only the cookie
            var req = (HttpWebRequest)WebRequest.Create(site.Url("/ucenter/index.aspx"));
            req.AllowAutoRedirect = false;
            // The cookie value is "name|pass_code", URL-escaped.
            req.Headers[HttpRequestHeader.Cookie] = "QuareNor_UserCode=" + Uri.EscapeDataString(name + "|" + code);
            using (var res = (HttpWebResponse)req.GetResponse())
            {
                Assert.Equal(HttpStatusCode.OK, res.StatusCode);
                Assert.Contains("QuareNor_UserCode=", res.Headers["Set-Cookie"]);
            }
            Assert.NotEqual(code, User(name, "pass_code"));
        }

        [Fact]
        public void LogoutEndsTheSessionAndTheRememberMeCookie()
        {
            string name;
            NewMember(site, out name);
            var b = new Browser(site);
            LoginMember(b, name, remember: true);
            // After logout, even a Browser that logged in with remember-me is sent to the login
            // page.
            b.Get("/ucenter/logout.aspx");
            b.Get("/ucenter/index.aspx");
            Assert.EndsWith("/ucenter/login.aspx", b.LastUri.AbsolutePath);
        }

        [Fact]
        public void MemberPagesSendAVisitorToTheLogin()
        {
            // Every member page, info.aspx included, sends a visitor without a session to the
            // login page.
            foreach (string page in new[] { "index.aspx", "avatar.aspx", "password.aspx", "info.aspx?uid=1" })
            {
                var b = new Browser(site);
                b.Get("/ucenter/" + page);
                Assert.EndsWith("/ucenter/login.aspx", b.LastUri.AbsolutePath);
            }
        }

        [Fact]
        public void MemberSetsSignatureAndAvatarThatInfoShows()
        {
            string name;
            var b = NewMember(site, out name);
            Assert.Contains("设置签名成功！", b.Submit("/ucenter/index.aspx", "txtMark", "<b>hi</b>", "ibtnSubmit", "保存"));
            // Angle-bracket markup in the signature is stored with square brackets.
            Assert.Equal("[b]hi[/b]", User(name, "mark"));
            Assert.Contains("设置头像成功！", b.Submit("/ucenter/avatar.aspx", "txtFilePath", "/images/me.png", "ibtnSubmit", "保存"));
            // A javascript: address is refused as an avatar, so pic keeps /images/me.png.
            Assert.DoesNotContain("设置头像成功！", b.Submit("/ucenter/avatar.aspx", "txtFilePath", "javascript:alert(1)", "ibtnSubmit", "保存"));
            Assert.Equal("/images/me.png", User(name, "pic"));

            string other;
            // Another member views this member's info page, passing the user name as uid.
            string html = NewMember(site, out other).Get("/ucenter/info.aspx?uid=" + name);
            Assert.Contains("[b]hi[/b]", html);
            Assert.Contains("src=\"/images/me.png\"", html);
        }

        [Fact]
        public void PasswordChangesOnlyWithTheOldOne()
        {
            string name;
            var b = NewMember(site, out name);
            // An empty new password does not produce the success text.
            Assert.DoesNotContain("修改密码成功！", b.Submit("/ucenter/password.aspx", "txtCurrentPassword", "pass123", "txtNewPassword", "",
                "txtConfirmNewPassword", "", "ibtnSubmit", "修改"));
            // The wrong old password must come first. After the correct one succeeds, the password
            // is new456, and a second try with pass123 would no longer match.
            foreach (string old in new[] { "wrong", "pass123" })
            {
                string html = b.Submit("/ucenter/password.aspx", "txtCurrentPassword", old, "txtNewPassword", "new456",
                    "txtConfirmNewPassword", "new456", "ibtnSubmit", "修改");
                Assert.Equal(old == "pass123", html.Contains("修改密码成功！"));
            }
            var again = new Browser(site);
            LoginMember(again, name, "new456");
            Assert.EndsWith("/ucenter/index.aspx", again.LastUri.AbsolutePath);
        }

        [Fact]
        public void AdminAddsEditsAndDeletesAGrade()
        {
            var free = new List<string>();
            // Grade numbers 0 to 9 not already used. The test needs at least two of them, for the
            // add and the edit.
            for (int g = 0; g <= 9; g++)
                if (!DbHelper.Exists("select count(1) from [ucl_grade] where [grade]=" + g)) free.Add(g.ToString());
            var b = new Browser(site);
            b.LoginAdmin();
            // A saved grade redirects to the grade list, which shows the new name.
            string html = b.Submit("/admin/ucenter/setgrade.aspx?t=add", "txtGrade", free[0], "txtName", "银牌会员", "btnUpdate", "保存");
            Assert.EndsWith("/admin/ucenter/gradelist.aspx", b.LastUri.AbsolutePath.ToLower());
            Assert.Contains("银牌会员", html);
            string id = DbHelper.GetSingle("select top 1 [id] from [ucl_grade] where [grade_name]='银牌会员'").ToString();

            // The edit moves the row to a second free grade number and renames it.
            b.Submit("/admin/ucenter/setgrade.aspx?t=edit&id=" + id, "txtGrade", free[1], "txtName", "金牌会员", "btnUpdate", "保存");
            Assert.Equal(free[1], DbHelper.GetSingle("select [grade] from [ucl_grade] where [id]=" + id).ToString());
            Assert.Equal("金牌会员", DbHelper.GetSingle("select [grade_name] from [ucl_grade] where [id]=" + id));

            b.Get("/admin/ucenter/setgrade.aspx?t=delete&id=" + id);
            Assert.False(DbHelper.Exists("select count(1) from [ucl_grade] where [id]=" + id));
        }

        [Fact]
        public void AGradeOutsideZeroToNineIsRefused()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            // Grade 12 is outside 0 to 9.
            b.Submit("/admin/ucenter/setgrade.aspx?t=add", "txtGrade", "12", "txtName", "超级", "btnUpdate", "保存");
            // the message page ("添加等级失败！"), whose raw UTF-8 Location the harness cannot read back
            Assert.EndsWith("/admin/message.aspx", b.LastUri.AbsolutePath.ToLower());
            Assert.False(DbHelper.Exists("select count(1) from [ucl_grade] where [grade]=12"));
        }

        [Fact]
        public void AdminListsPointsMessages()
        {
            string name;
            NewMember(site, out name);
            // A type 1 message for the new member, with info 20 and a remark that contains the
            // member's name so the listing can be searched for it.
            DbHelper.ExecuteSql("insert into [ucl_message]([admin_id],[user_id],[info],[remark],[create_time],[looked],[type]) values(0,"
                + User(name, "id") + ",'20','积分购买" + name + "',getdate(),0,1)");
            var b = new Browser(site);
            b.LoginAdmin();
            // The last page, assuming 15 rows per page, e.g. 31 rows give (31 + 14) / 15 = 3. The
            // new row is expected there.
            int last = (Convert.ToInt32(DbHelper.GetSingle("select count(1) from [ucl_message] where [type]=1")) + 14) / 15;
            string html = b.Get("/admin/ucenter/integral.aspx?page=" + last);
            Assert.Contains("积分购买" + name, html);
            // The listing shows the member's user name in its own cell.
            Assert.Contains("<td>" + name + "</td>", html);
        }
    }
}
