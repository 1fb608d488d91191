/*
 * Tests drive the member admin pages through a Browser logged in as admin, then check both the
 * returned HTML and the database rows read through DbHelper. They cover the member list, the add
 * and edit form, the member log, the member settings, an external password encrypt interface,
 * member field definitions and the BLL login. SiteProcess lets a test call the config classes
 * directly. It points TestConfig and the private static root of WebConfig and SiteConfig at the
 * installed site, attaches a fake request with an in-process session, and re-runs their private
 * InitConfig by reflection. Any other config class, such as UserConfig, must be reloaded with
 * Reload after a page has written its file.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common.Simple;
using QuareNor.Safe;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>Loads the site's own configs (Xml_Data, site root) into this process, with a request and a session.</summary>
    public class SiteProcess : IConfig
    {
        /// <summary>
        /// The order matters: TestConfig and the config path come first, then the fake request and
        /// session, and only then are WebConfig and SiteConfig reloaded, so InitConfig runs with
        /// the new root and a live HttpContext.Current.
        /// </summary>
        public static void Use(Site site)
        {
            TestConfig.Use(site);
            // Path.Combine adds no separator at the end, so the slash is appended by hand; a root
            // of C:\site gives C:\site\Xml_Data/.
            _configpath = Path.Combine(site.Root, "Xml_Data") + "/";
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            // The session has id "test", a 20-minute timeout, is marked new, uses cookies, lives
            // in process and is writable.
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            foreach (var type in new[] { typeof(WebConfig), typeof(SiteConfig) })
            {
                // Both classes keep their root in a private static _rootpath. If the field is
                // missing, GetField returns null and SetValue throws NullReferenceException.
                type.GetField("_rootpath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, site.Root + "/");
                Reload(type);
            }
        }

        /// <summary>Reads a config file again, as the class does when the site starts.</summary>
        public static void Reload(System.Type config)
        {
            // InitConfig must be non-public, static and take exactly one argument that accepts
            // null; otherwise GetMethod returns null or Invoke throws.
            config.GetMethod("InitConfig", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });
        }
    }

    /// <summary>
    /// Being in the "site" collection makes xUnit run these tests one after another and pass each
    /// instance the shared InstalledSite.
    /// </summary>
    [Collection("site")]
    public class MemberAdminTests
    {
        readonly InstalledSite site;
        public MemberAdminTests(InstalledSite site) { this.site = site; }

        static string AddMember(Browser b, string name, string password, string t = "add", int id = 0)
        {
            return b.Submit("/admin/user/setuser.aspx?t=" + t + "&id=" + id, "nam_username", name, "nam_password", password, "nam_nickname", name,
                "nam_email", name + "@example.com", "nam_grade", "3", "nam_enable", "1", "btnUpdate", "x");
        }

        static string MemberId(string name)
        {
            return DbHelper.GetSingle("select [id] from [qn_user] where [username]='" + name + "'").ToString();
        }

        [Fact]
        public void MemberListSearchesAndDeletes()
        {
            TestConfig.Use(site);
            var b = new Browser(site);
            b.LoginAdmin();
            // The >name< pattern matches the name only as cell text, so the search for list_b must
            // show that row and hide list_a.
            foreach (string name in new[] { "list_a", "list_b", "list_c" }) AddMember(b, name, "pw");
            string html = b.Get("/admin/user/admin.aspx?u=list_b");
            Assert.Contains(">list_b<", html);
            Assert.DoesNotContain(">list_a<", html);
            // A delete by single id redirects back to the list; ToLower absorbs differences in
            // path casing.
            b.Get("/admin/user/admin.aspx?t=delete&id=" + MemberId("list_a"));
            Assert.EndsWith("/admin/user/admin.aspx", b.LastUri.AbsolutePath.ToLower());
            // ids takes a comma-separated list, so two members go in one request and no list_
            // member may remain.
            Assert.Contains("操作成功", b.Get("/admin/user/admin.aspx?t=delete&ids=" + MemberId("list_b") + "," + MemberId("list_c")));
            Assert.DoesNotContain(">list_", b.Get("/admin/user/admin.aspx"));
        }

        [Fact]
        public void MemberIsAddedAndEditedThroughTheFieldForm()
        {
            TestConfig.Use(site);
            var b = new Browser(site);
            b.LoginAdmin();
            Assert.Contains("操作成功", AddMember(b, "form_a", "secret"));
            // A second add with the same username must fail and leave exactly one row.
            Assert.Contains("系统异常", AddMember(b, "form_a", "other"));
            Assert.Single(DbHelper.GetDataTable("select [id] from [qn_user] where [username]='form_a'").Rows);
            string id = MemberId("form_a");
            string stored = DbHelper.GetSingle("select [password] from [qn_user] where [id]=" + id).ToString();
            // The column holds the MD5 hash of the plain password, not the text.
            Assert.Equal(Encrypter.MD5("secret"), stored);
            Assert.Contains("\"nam_username\": \"form_a\"", b.Get("/admin/user/setuser.aspx?t=edit&id=" + id));
            // The edit form is posted with the stored hash as the password, and the column must
            // keep that same hash rather than hashing it again.
            Assert.Contains("操作成功", AddMember(b, "form_a", stored, "edit", int.Parse(id)));
            Assert.Equal(stored, DbHelper.GetSingle("select [password] from [qn_user] where [id]=" + id));
            // Editing id 99999, which has no member, must end in the error message.
            Assert.Contains("系统异常", AddMember(b, "form_x", "pw", "edit", 99999));
        }

        [Fact]
        public void MemberLogListsSearchesAndDeletes()
        {
            TestConfig.Use(site);
            foreach (string action in new[] { "log_in", "log_out", "log_out" })
                DbHelper.ExecuteSql("insert into [qn_user_log]([username],[action],[ipcode],[logintime]) values('log_user','" + action + "','127.0.0.1',getdate())");
            var b = new Browser(site);
            b.LoginAdmin();
            string html = b.Get("/admin/user/loglist.aspx?action=log_out");
            Assert.Contains("log_out", html);
            Assert.DoesNotContain("log_in", html);
            string id = DbHelper.GetSingle("select top 1 [id] from [qn_user_log] where [action]='log_in'").ToString();
            Assert.DoesNotContain("log_in", b.Get("/admin/user/loglist.aspx?t=delete&id=" + id));
            // Ticks the check boxes of the first two repeater rows (ctl00, ctl01) of the filtered
            // list and posts the image button's .x/.y coordinates, which is how that button's
            // click arrives.
            html = b.Submit("/admin/user/loglist.aspx?action=log_out", "rptAdmin$ctl00$ID_list", "on", "rptAdmin$ctl01$ID_list", "on",
                "ImageButton_all_del.x", "1", "ImageButton_all_del.y", "1");
            Assert.Contains("操作成功", html);
            Assert.Equal(0, DbHelper.GetDataTable("select [id] from [qn_user_log] where [username]='log_user'").Rows.Count);
        }

        /// <summary>
        /// The users table stays qn_user and the login type stays 1. lockeds is the comma list of
        /// locked names, register the registration mode, and encryptWay with encryptInterface
        /// choose how passwords are hashed.
        /// </summary>
        internal static string SaveSettings(Browser b, string lockeds, string register, string encryptWay = "0", string encryptInterface = "")
        {
            return b.Submit("/admin/systems/setusers.aspx", "txtUserstablename", "qn_user", "ddlUsersencryptway", encryptWay, "txtUsersencryptinterface", encryptInterface,
                "rblRegister", register, "txtEmailId", "0", "txtFakeCount", "0", "txtUserslockeds", lockeds, "rblLoginType", "1", "btnOnlineUpdate", "x");
        }

        [Fact]
        public void MemberSettingsAreSavedToUserConfigAndReadBack()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            Assert.Contains("操作成功", SaveSettings(b, "locked_a,locked_b", "2"));
            Assert.Contains("value=\"locked_a,locked_b\"", b.Get("/admin/systems/setusers.aspx"));
            // The page wrote the config file, so Use followed by Reload of UserConfig reads it
            // into this process, where UserConfig and WebConfig must both report mode 2.
            SiteProcess.Use(site);
            SiteProcess.Reload(typeof(UserConfig));
            Assert.Equal("locked_a,locked_b", UserConfig.UsersLockeds);
            Assert.Equal(2, UserConfig.UsersRegister);
            Assert.Equal(2, WebConfig.UsersRegister);
            SaveSettings(b, "", "1");
        }

        [Fact]
        public void TheEncryptInterfaceIsSentThePasswordItHashes()
        {
            // the interface answers with the query it was asked with
            var listener = new HttpListener();
            // Each request is answered with its own query string, e.g. /?p=abc gives ?p=abc. The
            // same password therefore gets the same answer, and a different one does not.
            listener.Prefixes.Add("http://localhost:2531/");
            listener.Start();
            // A background thread cannot keep the process alive; its loop ends when Stop makes
            // GetContext throw HttpListenerException.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var c = listener.GetContext();
                        byte[] answer = Encoding.ASCII.GetBytes(c.Request.Url.Query);
                        c.Response.OutputStream.Write(answer, 0, answer.Length);
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
            }) { IsBackground = true }.Start();
            Apps.Enable(site);
            var admin = new Browser(site);
            admin.LoginAdmin();
            try
            {
                SaveSettings(admin, "", "1", "2", "http://localhost:2531/?p=");
                string name;
                UCenterTests.NewMember(site, out name);
                Assert.Contains("用户名或密码错误", UCenterTests.LoginMember(new Browser(site), name, "wrong"));
                var b = new Browser(site);
                UCenterTests.LoginMember(b, name);
                Assert.EndsWith("/ucenter/index.aspx", b.LastUri.AbsolutePath);
                // With the listener stopped, registering a new member must fail with the
                // registration error.
                listener.Stop();
                Assert.Contains("注册异常", UCenterTests.Register(new Browser(site), name + "x"));
            }
            finally
            {
                // Restores encrypt way 0 for later tests; the second Stop covers a failure before
                // the first one.
                SaveSettings(admin, "", "1");
                listener.Stop();
            }
        }

        [Fact]
        public void MemberFieldsAreAddedUpdatedAndDeletedInUserConfig()
        {
            SiteProcess.Use(site);
            // Field qq starts unmapped and gives an empty name. Append maps it to qq_no, update
            // changes it to qq_number (also seen through WebConfig.GetUserField), and delete
            // brings back the empty name.
            Assert.Equal("", UserConfig.GetFieldName("qq"));
            Assert.True(XmlWriter_UserConfig.AppendFields(new List<Model_UserField> { new Model_UserField("string", "qq", "qq_no") }));
            Assert.Equal("qq_no", UserConfig.GetFieldName("qq"));
            Assert.True(XmlWriter_UserConfig.UpdateFields(new List<Model_UserField> { new Model_UserField("string", "qq", "qq_number") }));
            Assert.Equal("qq_number", WebConfig.GetUserField("qq"));
            Assert.True(XmlWriter_UserConfig.DeleteFields(new List<string> { "qq" }));
            Assert.Equal("", UserConfig.GetFieldName("qq"));
        }

        [Fact]
        public void MemberAddedInTheAdminLogsInThroughTheBllLogin()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            AddMember(b, "login_a", "pass-1");
            // Use comes after the admin add so the BLL login runs in this process with the site's
            // configs and a session; error becomes the assert message if the right password fails.
            SiteProcess.Use(site);
            string error;
            Assert.False(QuareNor.Cms.BLL.User.Login("login_a", "pass-2", out error));
            Assert.True(QuareNor.Cms.BLL.User.Login("login_a", "pass-1", out error), error);
        }
    }
}
