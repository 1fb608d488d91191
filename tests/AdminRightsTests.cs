/*
 * Drives the admin back office of an installed site through a scripted browser and checks each
 * outcome in the page text, the database, or both. Tests cover admin accounts, the admin log,
 * registered pages and groups, then group rights. The rights tests chain the helpers in order:
 * Register stores a page's code, AddGroup creates a group with those codes ticked and reads back
 * its power, AddAdmin puts a new account in that power, and a second browser logs in as that
 * account. Rows are found by distinct names and values such as acc9, menu9 or keep9.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>
    /// Puts this class in the "site" collection, so xUnit runs its tests one after another and
    /// hands them the collection's shared InstalledSite.
    /// </summary>
    [Collection("site")]
    public class AdminRightsTests
    {
        readonly InstalledSite site;
        /// <summary>
        /// xUnit builds a new instance for each test, so TestConfig.Use runs before every test's
        /// DbHelper calls.
        /// </summary>
        public AdminRightsTests(InstalledSite site) { this.site = site; TestConfig.Use(site); }

        /// <summary>
        /// Returns the first value of the query as text; a null result becomes "", so a missing row
        /// compares as empty instead of throwing.
        /// </summary>
        static string Single(string sql) { return (DbHelper.GetSingle(sql) ?? "").ToString(); }

        /// <summary>Submits the form and returns the message the page answered with.</summary>
        static string Post(Browser b, string page, params string[] fields)
        {
            b.Submit(page, fields);
            return AdminTests.Message(b);
        }

        /// <summary>Registers an admin page as grouppages/add.aspx's client code does: the code comes from `page?a=powercode`.</summary>
        static string Register(Browser b, string path, string name)
        {
            // The page answers the a=powercode query with its own code, such as
            // ASP.admin_grouppages_edit_aspx. That code is then posted in the hidden field, as the
            // page's client code would post it.
            string code = b.Get("/admin/" + path + "?a=powercode");
            return Post(b, "/admin/grouppages/add.aspx", "txtPagePath", path, "txtGroupName", "测试", "txtPageName", name, "hidPageCode", code, "btnEdit", "添加");
        }

        /// <summary>Adds a group through groupadmin/add.aspx with the given page codes ticked; returns its power
        /// (a date-time code to the second, so groups are added a second apart).</summary>
        static string AddGroup(Browser b, string name, params string[] codes)
        {
            // Without this wait, a group added within the same second as the previous one could
            // get the same power value.
            System.Threading.Thread.Sleep(1000);
            string form = b.Get("/admin/groupadmin/add.aspx");
            var fields = new List<string> { "txtName", name, "rblBasePower", "0", "btnAdd", "添加" };
            // Each repeater row has a hidden hidCodeno holding a page code: group 1 is the row's
            // ctl id and group 2 is the code. Only rows whose code is in codes get their Code_list
            // box posted as "on". For example, code ASP.admin_templet_list_aspx in row ctl03 posts
            // rptAdmin$ctl03$Code_list=on. Unticked boxes are left out, as a browser leaves them
            // out.
            foreach (Match m in Regex.Matches(form, "name=\"rptAdmin\\$(ctl\\d+)\\$hidCodeno\"[^>]*value=\"([^\"]*)\""))
                if (System.Array.IndexOf(codes, m.Groups[2].Value) >= 0) fields.AddRange(new[] { "rptAdmin$" + m.Groups[1].Value + "$Code_list", "on" });
            b.Submit("/admin/groupadmin/add.aspx", fields.ToArray());
            // The group is looked up by name, so each test must use a group name of its own.
            return Single("select [power] from [qn_group_admin] where [name]='" + name + "'");
        }

        static string AddAdmin(Browser b, string name, string power)
        {
            // ddlPower takes a group's power value. The password pw9 is the one the later
            // LoginAdmin calls use.
            return Post(b, "/admin/adminer/add.aspx", "txtName", name, "txtPass", "pw9", "txtCheckPass", "pw9", "txtQq", "9", "txtEmail", "",
                "ddlAge", "30", "ddlSex", "0", "ddlPower", power, "btnAdd", "添加");
        }

        [Fact]
        public void AdminAccountIsAddedEditedListedAndDeleted()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            Assert.Contains("成功", AddAdmin(b, "acc9", "0"));
            // Adding the same name a second time must be refused.
            Assert.Contains("已存在", AddAdmin(b, "acc9", "0"));
            // txtPass is posted empty, yet the login below with pw9 still succeeds, which shows an
            // empty password field keeps the old one.
            b.Submit("/admin/adminer/edit.aspx?username=acc9", "txtPass", "", "txtQq", "123", "ddlAge", "40", "ddlSex", "1", "ddlPower", "0", "btnUpdate", "修改");
            Assert.Equal("123", Single("select [qq] from [qn_adminer] where [username]='acc9'"));
            // The BLL call below runs inside the test process rather than through a page, so
            // SiteProcess.Use comes first.
            SiteProcess.Use(site);
            Assert.Equal("acc9", new QuareNor.Cms.BLL.Adminer().GetAdminerInfoByNo(Single("select [no] from [qn_adminer] where [username]='acc9'")).username);
            var n = new Browser(site);
            n.LoginAdmin("acc9", "pw9");
            Assert.EndsWith("/admin/default.aspx", n.LastUri.AbsolutePath.ToLower());
            string id = Single("select [id] from [qn_adminer] where [username]='acc9'");
            Assert.Contains("acc9", b.Get("/admin/adminer/list.aspx?power=0"));
            // A list request with t=delete removes the row and then renders the list without it.
            Assert.DoesNotContain("acc9", b.Get("/admin/adminer/list.aspx?t=delete&id=" + id));
        }

        [Fact]
        public void LogListSearchesAndDeletes()
        {
            // Inserts the log row directly so the search has a known action value to find.
            DbHelper.ExecuteSql("insert into [qn_adminer_log]([username],[action]) values('log9','search9')");
            string id = Single("select [id] from [qn_adminer_log] where [action]='search9'");
            var b = new Browser(site);
            b.LoginAdmin();
            // The delete link's & is HTML-encoded as &amp;. The closing quote after the id stops
            // id 5 from matching a link to id 50.
            Assert.Contains("?t=delete&amp;id=" + id + "\"", b.Get("/admin/adminer/loglist.aspx?action=search9"));
            Assert.DoesNotContain("log9", b.Get("/admin/adminer/loglist.aspx?action=nothing"));
            b.Get("/admin/adminer/loglist.aspx?t=delete&id=" + id);
            Assert.Equal("0", Single("select count(1) from [qn_adminer_log] where [id]=" + id));
        }

        [Fact]
        public void PageIsRegisteredWithTheCodeThePageReports()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            Assert.Contains("添加授权页成功", Register(b, "GroupPages/Edit.aspx", "授权页修改"));
            // The path differs only in case, yet it yields the same code, so the second
            // registration is refused.
            Assert.Contains("已有记录", Register(b, "grouppages/edit.aspx", "授权页修改"));
            Assert.Equal("ASP.admin_grouppages_edit_aspx", Single("select [code_no] from [qn_group_pages] where [page_name]='授权页修改'"));
            b.Submit("/admin/grouppages/edit.aspx?code_no=ASP.admin_grouppages_edit_aspx", "txtPagePath", "grouppages/edit.aspx", "txtGroupName", "测试", "txtPageName", "授权页编辑", "btnEdit", "修改");
            Assert.Contains("授权页编辑", b.Get("/admin/grouppages/list.aspx"));
            // An unknown code_no is answered with 授权代码不存在 rather than an error page.
            Assert.Contains("授权代码不存在", Post(b, "/admin/grouppages/edit.aspx?code_no=none", "txtPagePath", "x", "txtGroupName", "x", "txtPageName", "x", "btnEdit", "修改"));
            string id = Single("select [id] from [qn_group_pages] where [page_name]='授权页编辑'");
            Assert.DoesNotContain("授权页编辑", b.Get("/admin/grouppages/list.aspx?t=delete&id=" + id));
        }

        [Fact]
        public void GroupGetsTheDefaultMenuWhichSetMenuChanges()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            // A group posted with no page ticked is refused.
            Assert.Contains("添加失败", Post(b, "/admin/groupadmin/add.aspx", "txtName", "none9", "rblBasePower", "0", "btnAdd", "添加"));
            Register(b, "groupadmin/setmenu.aspx", "组菜单");
            string power = AddGroup(b, "menu9", "ASP.admin_groupadmin_setmenu_aspx");
            AddAdmin(b, "menu9man", power);
            var g = new Browser(site);
            g.LoginAdmin("menu9man", "pw9");
            // A new group's admin gets the default menu, which links ./Article/Enter.aspx?msg=1.
            Assert.Contains("./Article/Enter.aspx?msg=1", g.Get("/admin/mainmenu.aspx"));
            b.Submit("/admin/groupadmin/setmenu.aspx?power=" + power, "txtMenuJson", "var currTab = 'x'; var menu = {};", "btnEdit", "修改");
            // After setmenu.aspx saves the text, mainmenu.aspx returns it word for word.
            Assert.Equal("var currTab = 'x'; var menu = {};", g.Get("/admin/mainmenu.aspx").Trim());
            string id = Single("select [id] from [qn_group_admin] where [name]='menu9'");
            Assert.DoesNotContain("menu9", b.Get("/admin/groupadmin/list.aspx?t=delete&id=" + id));
        }

        [Fact]
        public void GroupAdminOpensOnlyItsPagesAndReadOnlyCannotChange()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            Register(b, "adminer/loglist.aspx", "管理日志");
            Register(b, "templet/list.aspx", "模板列表");
            string power = AddGroup(b, "rights9", "ASP.admin_adminer_loglist_aspx", "ASP.admin_templet_list_aspx");
            AddAdmin(b, "rights9man", power);
            var g = new Browser(site);
            g.LoginAdmin("rights9man", "pw9");
            // The group admin can open a page its group ticked but is refused on
            // groupadmin/list.aspx.
            Assert.Contains("管理员日志", g.Get("/admin/adminer/loglist.aspx"));
            g.Get("/admin/groupadmin/list.aspx");
            Assert.Contains("您没有权限对该页面执行操作", AdminTests.Message(g));

            string form = b.Get("/admin/groupadmin/edit.aspx?power=" + power);
            var fields = new List<string> { "txtName", "rights9", "rblBasePower", "1", "btnEdit", "修改" };
            // The boxes that are already checked are posted again, so the group keeps its two
            // pages while rblBasePower changes to 1 (read only).
            foreach (Match m in Regex.Matches(form, "name=\"(rptAdmin\\$ctl\\d+\\$Code_list)\"[^>]*checked")) fields.AddRange(new[] { m.Groups[1].Value, "on" });
            b.Submit("/admin/groupadmin/edit.aspx?power=" + power, fields.ToArray());
            Assert.Equal("1", Single("select [page_readonly] from [qn_group_admin] where [power]='" + power + "'"));
            // Posting the x and y coordinates of ImageButton_all_del sends a bulk delete, which
            // read-only rights refuse.
            Assert.Contains("只读权限", Post(g, "/admin/adminer/loglist.aspx", "ImageButton_all_del.x", "1", "ImageButton_all_del.y", "1"));
            DbHelper.ExecuteSql("insert into [qn_adminer_log]([username],[action]) values('log9','keep9')");
            string log = Single("select [id] from [qn_adminer_log] where [action]='keep9'");
            g.Get("/admin/adminer/loglist.aspx?t=delete&id=" + log);
            Assert.Contains("只读权限", AdminTests.Message(g));
            Assert.Equal("1", Single("select count(1) from [qn_adminer_log] where [id]=" + log));
            // Inserts a template row with description keep9, so the read-only check also covers
            // the template list's delete.
            DbHelper.ExecuteSql("insert into [qn_templet]([no],[channel_id],[type],[enable],[description],[file_path],[file_create_path],[file_name],[file_ext_name],[has_site_map],[order]) values('0-0',0,0,1,'keep9','/x.aspx','/','x','.html',0,1)");
            string templet = Single("select [id] from [qn_templet] where [description]='keep9'");
            g.Get("/admin/templet/list.aspx?t=delete&id=" + templet);
            Assert.Contains("只读权限", AdminTests.Message(g));
            Assert.Equal("1", Single("select count(1) from [qn_templet] where [id]=" + templet));
        }
    }
}
