/*
 * Drives the admin pages for content models, channels, categories, extension fields and search
 * fields, each fact with its own logged-in Browser. Effects are checked straight in the database
 * through Val, HasColumn and sysobjects lookups. Refusals are read from the redirect's query
 * through Message. Every fact creates items named with a "t4" prefix and removes them at its end
 * through DeleteRow, which posts a list row's delete button. That cleanup lets later facts reuse
 * the same numbers, and it lets the category test end by finding no category numbered like 't4%'.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>Content models, channels, categories, extension fields and search fields in the admin.</summary>
    [Collection("site")]
    public class ContentStructureTests
    {
        readonly InstalledSite site;
        public ContentStructureTests(InstalledSite site) { this.site = site; TestConfig.Use(site); }

        /// <summary>
        /// A missing row comes back as "", so every check compares strings, such as "0" for counts
        /// and flags.
        /// </summary>
        static string Val(string sql) { return (DbHelper.GetSingle(sql) ?? "").ToString(); }

        /// <summary>The message sent to message.aspx: the redirect carries it as raw UTF-8, which the client reads as Latin-1.</summary>
        static string Message(Browser b)
        {
            // Example: 类 is the UTF-8 bytes E7 B1 BB, misread as three Latin-1 characters. Code
            // page 28591 maps each of them back to one byte, and UTF-8 decoding then restores 类.
            return Encoding.UTF8.GetString(Encoding.GetEncoding(28591).GetBytes(Uri.UnescapeDataString(b.LastUri.Query)));
        }

        static bool HasColumn(string table, string column)
        {
            // Looks the column up in SQL Server's syscolumns catalog for the table's object id.
            return DbHelper.Exists("select * from syscolumns where id=object_id('" + table + "') and name='" + column + "'");
        }

        /// <summary>Posts the delete button of the repeater row whose hidden id is the given one.</summary>
        static string DeleteRow(Browser b, string path, string id)
        {
            // Finds the repeater slot (ctl00, ctl01, …) of the row whose hidden id matches. Its
            // button posts as rptMenuList$ctlNN$btnDelete, and the slot is empty when no row
            // matches.
            string ctl = Regex.Match(b.Get(path), "name=\"rptMenuList\\$(ctl\\d+)\\$hidId\" value=\"" + id + "\"").Groups[1].Value;
            return b.Submit(path, "rptMenuList$" + ctl + "$btnDelete", "删除");
        }

        static string AddChannel(Browser b, string no, string order, string pid = "0", params string[] more)
        {
            // Model 1 is the default; pairs in more come after btnAdd and may repeat a field such
            // as ddlSysModel. A non-zero parent is also put in the query.
            var f = new System.Collections.Generic.List<string> { "ddlMenu", pid, "txtNo", no, "txtName", "栏目" + no, "txtOrder", order,
                "txtTag", "", "txtUrl", "", "ddlSysModel", "1", "btnAdd", "添加" };
            f.AddRange(more);
            return b.Submit("/admin/channel/add.aspx" + (pid == "0" ? "" : "?pid=" + pid), f.ToArray());
        }

        static string AddCategory(Browser b, string no, string parentId)
        {
            // The parent id travels in the query as id; "0" adds a top-level category.
            return b.Submit("/admin/category/add.aspx?id=" + parentId, "txtNo", no, "txtName", "类别" + no, "txtOrder", "0", "txtHvalue", "", "rblIsHvalue", "0", "btnAdd", "添加");
        }

        [Fact]
        public void ModelIsAddedWithItsTableMadeCurrentAndDeletedWithIt()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            // Model id 44 gives the content table qn_article_44.
            string[] add = { "txtSysModelId", "44", "txtName", "t4模型", "txtDynArticlePath", "/m-{0}.aspx", "rblDynArticleIseditHtml", "0",
                "rblEnable", "1", "txtExtNavHtml", "", "txtSearchHtml", "", "txtSearchFields", "", "btnUpdate", "添加" };
            b.Submit("/admin/sysmodel/add.aspx", add);
            Assert.True(DbHelper.Exists("select * from sysobjects where name='qn_article_44'"));
            Assert.Equal("/m-{0}.aspx", Val("select dyn_article_path from qn_sys_model where id=44"));
            b.Submit("/admin/sysmodel/edit.aspx?id=44", "txtName", "t4模型", "txtDynArticlePath", "/n-{0}.aspx", "rblDynArticleIseditHtml", "0",
                "rblEnable", "1", "txtExtNavHtml", "", "txtSearchHtml", "", "txtSearchFields", "", "btnUpdate", "修改");
            Assert.Equal("/n-{0}.aspx", Val("select dyn_article_path from qn_sys_model where id=44"));
            // Adding the same model id a second time must be refused with the add-failed message.
            b.Submit("/admin/sysmodel/add.aspx", add);
            Assert.Contains("模型添加失败！", Message(b));

            b.Submit("/admin/sysmodel/setscript.aspx?id=44", "txtArticleHeadcode", "<script>var t4;</script>", "btnUpdateScript", "修改");
            Assert.Equal("<script>var t4;</script>", Val("select article_headcode from qn_sys_model where id=44"));
            // The answer is "ok-" followed by the model's name.
            Assert.Equal("ok-t4模型", b.Get("/admin/sysmodel/setcurrentajax.aspx?id=44").Trim());

            // 模型表带静态页字段：静态栏目可建，文章按内容模板得页名并写出静态页
            AddChannel(b, "t4m", "94200", "0", "ddlSysModel", "44", "cbxCreateStatic", "on");
            string cid = Val("select id from qn_channel where no='t4m'");
            // Clears any template row for the channel first, so the inserted one, with file name
            // m-{0}, is the only content template.
            DbHelper.ExecuteSql("delete from [qn_templet] where [no]='3-" + cid + "'");
            DbHelper.ExecuteSql("insert into [qn_templet]([no],[channel_id],[type],[enable],[file_path],[file_create_path],[file_name],[file_ext_name]) values('3-" + cid + "'," + cid + ",3,1,'/templets/default/show.aspx','/html/t4/','m-{0}','.html')");
            string menu = Regex.Match(b.Get("/admin/article/add.aspx?cid=" + cid), "value=\"(" + cid + "-[a-z]+)\"").Groups[1].Value;
            b.Submit("/admin/article/add.aspx?cid=" + cid, "txttitle", "t4文章", "ddlMenu", menu, "txtTempletPath", "", "fckBox", "正文", "publish", "on", "btnSave.x", "1", "btnSave.y", "1");
            string id = Val("select id from qn_article_44 where title='t4文章'");
            // The page name is the template's m-{0} filled with the article id, and the page is
            // written under /html/t4/.
            Assert.Equal("m-" + id, Val("select pagename from qn_article_44 where id=" + id));
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(site.Root, "html", "t4", "m-" + id + ".html")));
            DeleteRow(b, "/admin/channel/list.aspx", cid);

            // The list page after the delete no longer shows the model, and its content table has
            // been dropped.
            Assert.DoesNotContain("t4模型", b.Get("/admin/sysmodel/list.aspx?t=delete&id=44"));
            Assert.False(DbHelper.Exists("select * from sysobjects where name='qn_article_44'"));
        }

        [Fact]
        public void ChannelKeepsItsDatValuesAndSinglePageContent()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            AddChannel(b, "t4single", "94000", "0", "cbxIsSingle", "on");
            string id = Val("select id from qn_channel where no='t4single'");
            // The channel's keyhtml defines a dat_color input, which the edit page then renders
            // and posts.
            b.Submit("/admin/channel/seting.aspx?id=" + id, "txtKeyhtml", "<tr><td><input name=\"dat_color\" /></td></tr>", "btnEdit", "修改");
            b.Submit("/admin/channel/edit.aspx?id=" + id, "txtName", "单页t4", "txtOrder", "94000", "txtTag", "", "txtUrl", "/t4/",
                "ddlSysModel", "1", "cbxIsSingle", "on", "dat_color", "red", "btnEdit", "修改");
            // Stored without the dat_ prefix as name:value, so dat_color=red becomes color:red.
            Assert.Equal("color:red", Val("select keylist from qn_channel where id=" + id));
            string edit = b.Get("/admin/channel/edit.aspx?id=" + id);
            Assert.Contains("name=\"dat_color\"", edit);
            // The edit page also emits the stored values as JSON keyed by input name, for filling
            // the inputs.
            Assert.Contains("{\"dat_color\":\"red\"}", edit);
            b.Submit("/admin/channel/edit.aspx?id=" + id, "txtName", "单页t4", "txtOrder", "94000", "txtTag", "", "txtUrl", "/t4/",
                "ddlSysModel", "1", "cbxIsSingle", "on", "dat_color", "red,blue:x", "btnEdit", "修改");
            Assert.Contains("{\"dat_color\":\"red\\u002cblue\\u003ax\"}", b.Get("/admin/channel/edit.aspx?id=" + id));
            b.Submit("/admin/channel/edit.aspx?id=" + id, "txtName", "单页t4", "txtOrder", "", "txtTag", "", "txtUrl", "/t4/",
                "ddlSysModel", "1", "cbxIsSingle", "on", "btnEdit", "修改");
            // An empty order saves as 0.
            Assert.Equal("0", Val("select [order] from qn_channel where id=" + id));

            string list = b.Submit("/admin/channel/update.aspx?id=" + id, "txtText", "关键字", "txtDescription", "描述", "fckBox", "<p>t4内容</p>", "btnEdit", "修改");
            // The update answer must contain a link back to this channel's update page.
            Assert.Contains("update.aspx?id=" + id, list);
            Assert.Equal("<p>t4内容</p>", Val("select content from qn_channel where id=" + id));
            DeleteRow(b, "/admin/channel/list.aspx", id);
        }

        [Fact]
        public void ChannelNumberingOrderAndHasSubFollowAddMoveAndDelete()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            AddChannel(b, "t4a", "94100");
            string a = Val("select id from qn_channel where no='t4a'");
            AddChannel(b, "t4b", "94050", a);
            // The child's no_list is the parent's plus its own no and "_", so t4a_ and t4b_ make
            // t4a_t4b_; its depth is 2 and its parent is t4a.
            Assert.Equal("t4a_t4b_|2|" + a, Val("select no_list||'|'||no_list_len||'|'||parent_id from qn_channel where no='t4b'"));
            // Adding a child sets the parent's has_sub to 1.
            Assert.Equal("1", Val("select has_sub from qn_channel where id=" + a));
            AddChannel(b, "t4a", "1");
            Assert.Contains("栏目类名已存在", Message(b));
            // The no must not contain "_", the separator inside no_list.
            AddChannel(b, "t4_x", "1");
            Assert.Contains("栏目索引不能包含下划线", Message(b));

            AddChannel(b, "t4c", "94101");
            // Moving t4c (94101) up swaps its order with t4a (94100), so t4a ends with 94101.
            b.Get("/admin/channel/list.aspx?order=up&id=" + Val("select id from qn_channel where no='t4c'"));
            Assert.Equal("94101", Val("select [order] from qn_channel where id=" + a));

            DeleteRow(b, "/admin/channel/list.aspx", Val("select id from qn_channel where no='t4b'"));
            Assert.Equal("0", Val("select count(1) from qn_channel where no='t4b'"));
            // Deleting the only child sets the parent's has_sub back to 0.
            Assert.Equal("0", Val("select has_sub from qn_channel where id=" + a));
            DeleteRow(b, "/admin/channel/list.aspx", a);
            DeleteRow(b, "/admin/channel/list.aspx", Val("select id from qn_channel where no='t4c'"));
            Assert.Equal("0", Val("select count(1) from qn_channel where no like 't4%'"));
        }

        [Fact]
        public void CategoryTreeIsEditedAndServedAsJson()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            AddCategory(b, "t4r", "0");
            string r = Val("select id from qn_category where no='t4r'");
            AddCategory(b, "t4s", r);
            string s = Val("select id from qn_category where no='t4s'");
            // rblIsHvalue 1 with txtHvalue h4 makes the category use h4 as its value.
            b.Submit("/admin/category/edit.aspx?id=" + s, "txtName", "子类t4", "txtOrder", "3", "txtHvalue", "h4", "rblIsHvalue", "1", "btnEdit", "修改");
            Assert.Contains("子类t4", b.Get("/admin/category/list.aspx?no_list=t4r_"));
            // Served as a script variable named for the root id. The root's value is its no_list
            // and the child's is its hvalue h4, with layer giving each category's depth.
            Assert.Equal("var category_" + r + "=[{\"text\":\"类别t4r\",\"value\":\"t4r_\",\"layer\":\"1\"},{\"text\":\"子类t4\",\"value\":\"h4\",\"layer\":\"2\"}]",
                b.Get("/tools/category.ashx?id=" + r));
            DeleteRow(b, "/admin/category/list.aspx", r);
        }

        [Fact]
        public void CategoryNumberingAndHasSubFollowAddAndDelete()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            AddCategory(b, "t4p", "0");
            string p = Val("select id from qn_category where no='t4p'");
            AddCategory(b, "t4q", p);
            // Child numbering matches the channels: t4p_t4q_ at depth 2, and the parent's has_sub
            // becomes 1.
            Assert.Equal("t4p_t4q_|2|1", Val("select no_list||'|'||no_list_len||'|'||(select has_sub from qn_category where id=" + p + ") from qn_category where no='t4q'"));
            AddCategory(b, "t4q", p);
            Assert.Contains("类别编号已存在", Message(b));

            // The child is only listed under its parent's no_list, so the list is filtered by
            // t4p_.
            DeleteRow(b, "/admin/category/list.aspx?no_list=t4p_", Val("select id from qn_category where no='t4q'"));
            // Reads "0|0": has_sub is reset and the child row is gone.
            Assert.Equal("0|0", Val("select has_sub||'|'||(select count(1) from qn_category where no='t4q') from qn_category where id=" + p));
            DeleteRow(b, "/admin/category/list.aspx", p);
            Assert.Equal("0", Val("select count(1) from qn_category where no like 't4%'"));
        }

        [Fact]
        public void FieldAddChangeAndDropAlterTheContentTable()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            string[] add = { "txtColumn", "t4src", "ddlColtype", "string", "txtLength", "50", "txtTitle", "来源", "txtMessage", "", "ddlHtmltype", "text",
                "txtListValue", "", "txtHtmldepth", "", "txtDefaultValue", "", "txtOrder", "0", "btnUpdate", "提交" };
            // Adding the field answers with the field list and adds the column to qn_article_1.
            Assert.Contains("<td>t4src</td>", b.Submit("/admin/field/add.aspx?gid=1", add));
            Assert.True(HasColumn("qn_article_1", "t4src"));
            b.Submit("/admin/field/add.aspx?gid=1", add);
            Assert.Contains("字段已存在", Message(b));
            // Without gid the page refuses with the empty-model message.
            b.Get("/admin/field/add.aspx");
            Assert.Contains("模型参数为空", Message(b));

            string id = Val("select id from qn_field where [column]='t4src'");
            // Title, length, HTML type and order change, but the column name is not posted and
            // stays t4src.
            b.Submit("/admin/field/edit.aspx?id=" + id + "&gid=1", "ddlColtype", "string", "txtLength", "0", "txtTitle", "出处", "txtMessage", "",
                "ddlHtmltype", "textarea", "txtListValue", "", "txtHtmldepth", "", "txtDefaultValue", "", "txtOrder", "1", "btnUpdate", "提交");
            Assert.Equal("出处|0|t4src", Val("select title||'|'||[length]||'|'||[column] from qn_field where id=" + id));
            Assert.True(HasColumn("qn_article_1", "t4src"));

            // Deleting the field drops its column and removes the qn_field row.
            b.Get("/admin/field/list.aspx?t=delete&id=" + id);
            Assert.False(HasColumn("qn_article_1", "t4src"));
            Assert.Equal("0", Val("select count(1) from qn_field where id=" + id));
        }

        [Fact]
        public void SearchFieldIsAddedOnlyForAColumnOfTheContentTable()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            // t4none is not a column of the content table, so the add is refused.
            b.Submit("/admin/fieldsearch/add.aspx?gid=1", "txtName", "t4none", "txtTitle", "无", "ddlColtype", "string",
                "ddlSymtype", "%", "txtDefaultValue", "", "btnUpdate", "提交");
            Assert.Contains("字段不在内容表中", Message(b));
            Assert.Contains("t4标题", b.Submit("/admin/fieldsearch/add.aspx?gid=1", "txtName", "title", "txtTitle", "t4标题", "ddlColtype", "string", "ddlSymtype", "%", "txtDefaultValue", "", "btnUpdate", "提交"));
            string id = Val("select id from qn_field_search where title='t4标题'");
            // The type and symbol are stored together with their display texts.
            Assert.Equal("string|%|字符串|模糊", Val("select [type]||'|'||symbol||'|'||type_text||'|'||symbol_text from qn_field_search where id=" + id));

            b.Submit("/admin/fieldsearch/edit.aspx?id=" + id + "&gid=1", "txtName", "title", "txtTitle", "t4标题", "ddlColtype", "string", "ddlSymtype", "=",
                "txtDefaultValue", "", "btnUpdate", "提交");
            // After the edit to "=", the list shows the symbol's text 等于.
            Assert.Contains("等于", b.Get("/admin/fieldsearch/list.aspx?gid=1"));
            b.Get("/admin/fieldsearch/list.aspx?t=delete&id=" + id);
            Assert.Equal("0", Val("select count(1) from qn_field_search where id=" + id));
        }
    }
}
