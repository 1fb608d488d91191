/*
 * Tests the admin pages for comments, guestbook messages, custom data forms and data labels, and
 * the public ajax handler that takes comments and form records. Rows are seeded straight into the
 * database with Seed, or posted anonymously; a logged-in admin Browser then searches, replies,
 * approves or deletes them, and the database is read back. Admin pages report results by
 * redirecting to a message page, and Message recovers that text from the redirect URL. AddForm
 * builds a data form that writes into the guestbook table, with defaults that the extra arguments
 * can extend.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>Comments, guestbook messages, custom data forms and data labels in the admin.</summary>
    [Collection("site")]
    public class CommentFormTests
    {
        readonly InstalledSite site;
        public CommentFormTests(InstalledSite site) { this.site = site; TestConfig.Use(site); }

        /// <summary>Inserts a row the way DAL Comment.Add / Feedback.Add write it (a new comment has layer 1) and returns its id.</summary>
        static string Seed(string table, string sql)
        {
            // The sql argument must start with the column list, since it is appended straight
            // after the table name.
            DbHelper.ExecuteSql("insert into " + table + sql);
            // max(id) returns the seeded row only while no other insert comes between the two
            // statements; the "site" collection keeps these tests from running at the same time.
            return Value("select max(id) from " + table);
        }

        /// <summary>Name of the check box on the list row whose id label shows the id.</summary>
        static string Box(string html, string id)
        {
            // The pattern looks for a check box whose name ends in "ID_list", in the cell just
            // before a cell whose span holds the id. With no match, Groups[1].Value is an empty
            // string.
            return Regex.Match(html, "name=\"([^\"]+ID_list)\"[^>]*/></td>\\s*<td><span[^>]*>" + id + "<").Groups[1].Value;
        }

        /// <summary>The text the admin's message page was sent: the redirect carries it as raw UTF-8, which the test client reads as Latin-1.</summary>
        internal static string Message(Browser b)
        {
            // Takes the message parameter up to the next '&' and percent-decodes it.
            string m = Uri.UnescapeDataString(Regex.Match(b.LastUri.AbsoluteUri, "message=([^&]*)").Groups[1].Value);
            // Latin-1 maps each character back to exactly one byte, so the original UTF-8 bytes
            // come back and decode correctly. A CJK character that arrived as three Latin-1
            // characters becomes three bytes, then one character again.
            return Encoding.UTF8.GetString(Encoding.GetEncoding("ISO-8859-1").GetBytes(m));
        }

        static string Value(string sql) { return DbHelper.GetSingle(sql).ToString(); }

        [Fact]
        public void AdminFindsAndRepliesToACommentOnce()
        {
            // The comment starts locked (awaiting approval) and at layer 1, on article 71, which
            // the keyword search below looks for.
            string id = Seed("qn_comment", "(sys_model_id,channel_id,article_id,username,ip,locked,title,content,addtime,address,tip,layer) values(1,1,71,'游客','127.0.0.1',1,'评论测试文章','<p class=\"content\">写得好</p>',getdate(),' ',0,1)");
            var b = new Browser(site);
            b.LoginAdmin();
            Assert.Contains(">" + id + "<", b.Get("/admin/comment/admin.aspx?keyword=71&islocked=1"));
            b.Submit("/admin/comment/edit.aspx?id=" + id, "txtReply", "谢谢支持", "btnUpdate", "回复");
            Assert.Equal("回复成功！", Message(b));
            // A reply drops the layer from 1 to 0 and appends an admin marker to the content; the
            // second reply is then refused.
            Assert.Equal("0", Value("select layer from qn_comment where id=" + id));
            Assert.Contains("管理员admin回复", Value("select content from qn_comment where id=" + id));
            b.Submit("/admin/comment/edit.aspx?id=" + id, "txtReply", "再次回复", "btnUpdate", "回复");
            Assert.Equal("您已回复过，回复失败！", Message(b));
            b.Get("/admin/comment/admin.aspx?t=delete&id=" + id);
            Assert.Equal("0", Value("select count(1) from qn_comment where id=" + id));
        }

        [Fact]
        public void VisitorPostsACommentThatWaitsForApproval()
        {
            var v = new Browser(site);
            var data = new Dictionary<string, string> { { "gid", "1" }, { "aid", "73" }, { "content", "" } };
            // Empty content is refused before anything is stored.
            Assert.Equal("{\"success\": false, \"error\": \"内容为空，评论失败！\"}", v.Post("/tools/ajax.ashx?a=add_comment", data));
            data["content"] = "访客评论";
            Assert.Equal("{\"success\": true, \"error\": \"null\"}", v.Post("/tools/ajax.ashx?a=add_comment", data));
            var b = new Browser(site);
            b.LoginAdmin();
            // The new comment appears in the locked list marked as not yet approved.
            Assert.Matches("访客评论</p></td>\\s*<td>未审核</td>", b.Get("/admin/comment/admin.aspx?keyword=73&islocked=1"));
        }

        [Fact]
        public void AdminSearchesAndRepliesToAGuestbookMessage()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            // The operate fields add sys_model_id and username, so a visitor's post fills those
            // columns of the guestbook row.
            string fid = AddForm(b, "留言本测试", "txtOperateFields", "sys_model_id:int, username:string, title:string, content:string");
            // Form fields are posted with the "dat_" prefix on each column name.
            new Browser(site).Post("/tools/ajax.ashx?a=add_dataform&formid=" + fid, new Dictionary<string, string> { { "dat_sys_model_id", "1" }, { "dat_username", "访客" }, { "dat_title", "留言回复测试" }, { "dat_content", "多少钱" } });
            string id = Value("select max(id) from qn_feedback where title='留言回复测试'");
            // With isexact=1, part of the title does not find the message, but the whole title
            // does.
            Assert.DoesNotContain("reply.aspx?id=" + id + "\"", b.Get("/admin/feedback/admin.aspx?keyword=" + System.Uri.EscapeDataString("留言回复") + "&isexact=1"));
            Assert.Contains("reply.aspx?id=" + id + "\"", b.Get("/admin/feedback/admin.aspx?keyword=" + System.Uri.EscapeDataString("留言回复测试") + "&isexact=1"));
            b.Submit("/admin/feedback/reply.aspx?id=" + id, "txtContent", "多少钱?", "txtReply", "一百元", "btnUpdate", "回复");
            // The result message names the user the reply went to.
            Assert.Equal("回复用户--<b>[访客]</b>--成功！", Message(b));
            Assert.Equal("一百元", Value("select reply from qn_feedback where id=" + id));
        }

        [Fact]
        public void BatchApproveUnlocksOnlyTheChosenMessages()
        {
            string chosen = Seed("qn_feedback", "(sys_model_id,username,ip,locked,title,content,reply,addtime,contacts) values(1,'a','127.0.0.1',1,'批量审核测试','a','',getdate(),'')");
            // Both rows are locked and share a title, so the keyword search lists them together
            // and only the ticked box decides which one is approved.
            string other = Seed("qn_feedback", "(sys_model_id,username,ip,locked,title,content,reply,addtime,contacts) values(1,'b','127.0.0.1',1,'批量审核测试','b','',getdate(),'')");
            var b = new Browser(site);
            b.LoginAdmin();
            string path = "/admin/feedback/admin.aspx?keyword=" + System.Uri.EscapeDataString("批量审核测试");
            string box = Box(b.Get(path), chosen);
            // Only the chosen row's box is sent as "on"; the image button is posted as .x/.y click
            // coordinates, the way a browser submits an image input.
            b.Submit(path, box, "on", "ImageButton_all_unlock.x", "1", "ImageButton_all_unlock.y", "1");
            // The message reports a count of 1, matching the single ticked box.
            Assert.Equal("批量审核<b>1</b>条信息成功！", Message(b));
            Assert.Equal("0", Value("select locked from qn_feedback where id=" + chosen));
            Assert.Equal("1", Value("select locked from qn_feedback where id=" + other));
        }

        /// <summary>Adds a guestbook form (records go into the guestbook table) through the admin page; returns its id.</summary>
        static string AddForm(Browser b, string title, params string[] more)
        {
            // The default field pairs for a form bound to qn_feedback with key id; extra pairs are
            // appended after them.
            var f = new List<string> { "txtTitle", title, "txtTableName", "qn_feedback", "txtIdName", "id",
                "txtSearchFields", "id:编号,title:标题", "txtOperateFields", "title:string, content:string", "rblState", "1",
                "txtAddUrl", "DataAjax.aspx?t=add", "txtUptUrl", "DataAjax.aspx?t=upt", "txtDelUrl", "DataAjax.aspx?t=del",
                "txtExtNavHtml", "", "txtSearchHtml", "<input name=\"dat_title\" />", "txtBackHtml", "<tr><td><input name=\"dat_title\" /></td></tr>", "btnUpdate", "保存" };
            f.AddRange(more);
            b.Submit("/admin/dataform/add.aspx", f.ToArray());
            return Value("select max(id) from qn_data_form where title='" + title + "'");
        }

        [Fact]
        public void DataFormTakesRecordsFromTheAdminAndAVisitor()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            string fid = AddForm(b, "表单测试");
            Assert.Contains("表单测试", b.Get("/admin/dataform/list.aspx"));
            // The stored operate fields lose the space after the comma: "title:string,
            // content:string" becomes "title:string,content:string".
            Assert.Equal("title:string,content:string", Value("select operate_fields from qn_data_form where id=" + fid));
            Assert.Contains("\"success\": true", b.Post("/admin/dataform/dataajax.aspx?t=add&fid=" + fid, new Dictionary<string, string> { { "dat_title", "表单后台记录" }, { "dat_content", "x" } }));
            // sqllike=title makes the search a partial match, so a prefix of the title finds the
            // record.
            Assert.Contains("表单后台记录", b.Get("/admin/dataform/manage.aspx?fid=" + fid + "&sqllike=title&dat_title=" + System.Uri.EscapeDataString("表单后台")));
            string rid = Value("select id from qn_feedback where title='表单后台记录'");
            Assert.Contains("src=\"/tools/editer/fck/fckeditor.js\"", b.Get("/admin/dataform/adddata.aspx?fid=" + fid));
            Assert.Contains("src=\"/tools/editer/fck/fckeditor.js\"", b.Get("/admin/dataform/editdata.aspx?fid=" + fid + "&id=" + rid));
            string path = Seed("qn_feedback", "(sys_model_id,username,ip,locked,title,content,reply,addtime,contacts) values(1,'a','127.0.0.1',0,'表单路径记录','C:\\temp','',getdate(),'')");
            // A stored backslash comes out escaped in the edit page's JSON: C:\temp is expected as
            // "C:\\temp".
            Assert.Contains("\"dat_content\": \"C:\\\\temp\"", b.Get("/admin/dataform/editdata.aspx?fid=" + fid + "&id=" + path));
            string answer = new Browser(site).Post("/tools/ajax.ashx?a=add_dataform&formid=" + fid, new Dictionary<string, string> { { "dat_title", "表单访客记录" }, { "dat_content", "你好" } });
            Assert.Equal("{\"success\": true, \"error\": \"null\"}", answer);
            Assert.Equal("你好", Value("select content from qn_feedback where title='表单访客记录'"));
        }

        [Fact]
        public void VisitorPostIsCheckedForCaptchaAndLogin()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            // The extra pairs switch on both the captcha check and the login check for this form.
            string fid = AddForm(b, "登录表单测试", "cbxIsCaptcha", "on", "cbxIsLogined", "on");
            var v = new Browser(site);
            var data = new Dictionary<string, string> { { "dat_title", "匿名记录" } };
            // An unknown form id is refused before any other check.
            Assert.Contains("formid表单不存在", v.Post("/tools/ajax.ashx?a=add_dataform&formid=99999", data));
            // Fetching the captcha image gives the Browser the expected code, read back through
            // v.Captcha.
            v.Get("/tools/verifyimager.ashx");
            // The "x" prefix makes the code wrong; the captcha is checked before the login.
            Assert.Contains("验证码错误或为空", v.Post("/tools/ajax.ashx?a=add_dataform&formid=" + fid + "&captcha=x" + v.Captcha, data));
            Assert.Contains("您未登陆请先登陆后再操作", v.Post("/tools/ajax.ashx?a=add_dataform&formid=" + fid + "&captcha=" + v.Captcha, data));
            // None of the refused posts wrote a row.
            Assert.Equal("0", Value("select count(1) from qn_feedback where title='匿名记录'"));
        }

        [Fact]
        public void DataLabelIsAddedEditedAndDeleted()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            b.Submit("/admin/datalabel/add.aspx", "txtTitle", "标签测试", "txtKey", "label_test", "ddlType", "1", "txtWidth", "300px", "txtHeight", "", "txtContent", "旧内容", "btnUpdate", "添加");
            string id = Value("select id from qn_data_label where [key]='label_test'");
            Assert.Contains("label_test", b.Get("/admin/datalabel/list.aspx"));
            // The edit changes the key and sends the new content through the editor's fckBox
            // field.
            b.Submit("/admin/datalabel/edit.aspx?id=" + id, "txtKey", "label_test2", "fckBox", "新内容", "btnUpdate", "保存");
            Assert.Equal("修改成功！", Message(b));
            Assert.Equal("新内容", Value("select value from qn_data_label where id=" + id));
            b.Get("/admin/datalabel/list.aspx?t=delete&id=" + id);
            Assert.Equal("0", Value("select count(1) from qn_data_label where id=" + id));
            // Deleting the same id again reports that the label is already gone.
            b.Get("/admin/datalabel/list.aspx?t=delete&id=" + id);
            Assert.Equal("标签删除失败,该字段已经被删除！", Message(b));
        }
    }
}
