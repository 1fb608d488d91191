/*
 * Drives the site's forum over HTTP and checks the results in the database. Members are inserted
 * straight into the user table, log in through the forum's ajax handler, and then post, reply,
 * moderate and download while queries read back counters and ids. A one-time setup, shared by
 * every instance through static fields and a lock, prepares the site: it turns on plug-ins, sets
 * the daily post limit to 2, makes sure grades 1 and 3 exist and has the admin create a top board
 * with two child boards. Titles and names carry Guid suffixes, so lookups by title find this run's
 * rows in shared data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using QuareNor.Database.Common;
using QuareNor.Database.Common.Simple;
using QuareNor.Safe;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>
    /// Every class in the "site" collection shares the InstalledSite fixture, and xUnit never runs
    /// them in parallel with each other; the neighbour-topic and daily-limit tests rely on that.
    /// </summary>
    [Collection("site")]
    public class BbsTests
    {
        /// <summary>
        /// The ajax handler's exact success body; it is compared with Assert.Equal, so spacing and
        /// the quoted "null" must match character for character.
        /// </summary>
        const string Ok = "{\"success\": true, \"error\": \"null\"}";
        /// <summary>
        /// xUnit builds a new instance for every test, so this static lock is what keeps SetUp from
        /// running twice when instances are created together.
        /// </summary>
        static readonly object gate = new object();
        /// <summary>
        /// board is assigned last in SetUp, so if any earlier step throws it stays null and the
        /// next instance retries the whole setup.
        /// </summary>
        static string board, highBoard, moderator; // board: grade 3 may post, moderated; highBoard: grade 1 only
        readonly InstalledSite site;

        public BbsTests(InstalledSite site)
        {
            this.site = site;
            TestConfig.Use(site);
            // The null check sits inside the lock, so a second instance waits for the first SetUp
            // to finish and then skips it.
            lock (gate) if (board == null) SetUp();
        }

        /// <summary>
        /// Enables every plug-in (Apps.Enable) and sets the forum's daily limit
        /// to 2, before the site first reads plugin.config and bbs.config; grades 1 and 3; two boards made by the admin.
        /// </summary>
        void SetUp()
        {
            Apps.Enable(site);
            string file = Path.Combine(site.Root, "Xml_Data", "plugin", "bbs.config");
            // The replace matches only the value -1, so on a site already set to 2 the file is
            // written back unchanged.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<user_today_count>-1<", "<user_today_count>2<"));
            // Each grade row is inserted only if it is missing, so running again adds no
            // duplicates.
            foreach (string grade in new[] { "1", "3" })
                if (!DbHelper.Exists("select count(1) from [ucl_grade] where [grade]=" + grade))
                    DbHelper.ExecuteSql("insert into [ucl_grade]([grade],[grade_name]) values(" + grade + ",'等级" + grade + "')");

            // A plain grade-3 member who is made a moderator of the main board by the last
            // SetBoard call.
            moderator = NewMember(3);
            var admin = new Browser(site);
            admin.LoginAdmin();
            // Parent "0" makes a top-level board, and its id becomes the parent of the two boards
            // below. The tests show that grade "1" shuts grade-3 members out of highBoard while
            // grade "3" lets them post on board.
            string top = SetBoard(admin, "t=add", "0", "3", "");
            highBoard = SetBoard(admin, "t=add", top, "1", "");
            board = SetBoard(admin, "t=add", top, "3", moderator);
        }

        /// <summary>Adds (t=add) or edits (t=edit&amp;id=) a board at /admin/bbs/setsection.aspx; returns its id.</summary>
        static string SetBoard(Browser admin, string query, string parent, string addGrade, string moderators, string title = null)
        {
            // With no title given, a random 6-hex suffix makes the name unique, so the lookup by
            // title below finds only this board; an edit passes its new title instead.
            title = title ?? "版块" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The look grade is fixed at 3, edit and delete at 1, and both lock options at 0; only
            // the parent, the add grade and the moderators vary.
            admin.Submit("/admin/bbs/setsection.aspx?" + query, "ddlChannel", parent, "txtTitle", title, "txtOrder", "2", "txtKeywords", "",
                "txtDescription", "", "txtUserNames", moderators, "ddlUser_look_grade", "3", "ddlUser_add_grade", addGrade,
                "ddlUser_upt_grade", "1", "ddlUser_del_grade", "1", "rblMsg_lock", "0", "rblImage_lock", "0", "btnUpdate", "保存");
            // The id is found by title, so two boards with the same title would make top 1 pick
            // either one.
            return Value("select top 1 [id] from [bbs_section] where [title]='" + title + "'");
        }

        /// <summary>A member (password pass123) of the given grade.</summary>
        static string NewMember(int grade)
        {
            // 8 hex characters from a fresh Guid keep member names unique across tests and runs.
            string name = "bbs" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The stored password is the MD5 of "pass123", and LogIn sends the plain text.
            // Asserting exactly one affected row stops the test here if the insert fails.
            Assert.Equal(1, DbHelper.ExecuteSql("insert into [qn_user]([username],[password],[nickname],[grade]) values(@u,@p,@n,@g)",
                new[] { ParamHelper.MakeParam("@u", name), ParamHelper.MakeParam("@p", Encrypter.MD5("pass123")), ParamHelper.MakeParam("@n", "昵称" + name), ParamHelper.MakeParam("@g", grade) }));
            return name;
        }

        /// <summary>
        /// Each call makes its own Browser, so every member keeps separate cookies; remember sends
        /// "true" to persistent, and otherwise an empty value.
        /// </summary>
        Browser LogIn(string name, bool remember = false)
        {
            var b = new Browser(site);
            // Only the success flag is checked, with Contains, because the login answer may hold
            // more than Ok.
            Assert.Contains("\"success\": true", Ajax(b, "log_user", "userName", name, "password", "pass123", "persistent", remember ? "true" : ""));
            return b;
        }

        static string Ajax(Browser b, string action, params string[] nameValues)
        {
            var form = new Dictionary<string, string>();
            // Arguments are read as name/value pairs: a repeated name keeps its last value, and an
            // odd count throws on the final index.
            for (int i = 0; i < nameValues.Length; i += 2) form[nameValues[i]] = nameValues[i + 1];
            return b.Post("/bbs/ajax.ashx?a=" + action, form);
        }

        static string Topic(Browser b, string cid, string title)
        {
            // The content uses the [b] markup that the thread page must render as <b>.
            Assert.Equal(Ok, Ajax(b, "add_topic", "cid", cid, "title", title, "content", "[b]粗体[/b]"));
            // The new topic's id is found by its title, so callers must pass unique titles.
            return Value("select top 1 [id] from [bbs_topic] where [title]='" + title + "'");
        }

        static string Value(string sql) { return DbHelper.GetSingle(sql).ToString(); }

        /// <summary>
        /// The first row of the result; a query with no rows throws on Rows[0].
        /// </summary>
        static System.Data.DataRow Row(string sql) { return DbHelper.GetDataTable(sql).Rows[0]; }

        /// <summary>The home's row of a board: topic count, today's posts, last topic.</summary>
        string[] HomeRow(string cid)
        {
            // An anonymous home page is matched from the board's forum link: one cell is skipped,
            // then two numeric cells and one free cell are captured. Singleline lets the lazy .*?
            // span line breaks and stop at the first cells after the link.
            Match m = Regex.Match(new Browser(site).Get("/bbs/index.aspx"), "forum-" + cid + "-1.aspx\">.*?<td>.*?</td>\\s*<td>(\\d+)</td>\\s*<td>(\\d+)</td>\\s*<td>(.*?)</td>", RegexOptions.Singleline);
            Assert.True(m.Success);
            return new[] { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value };
        }

        [Fact]
        public void ATopicPostedShowsOnTheBoardTheThreadAndTheHomeCounts()
        {
            string name = NewMember(3);
            string id = Topic(LogIn(name), board, "主题" + name);
            Assert.Contains("thread-" + id + "-1.aspx\">主题" + name, new Browser(site).Get("/bbs/forum-" + board + "-1.aspx"));
            Assert.Contains("<b>粗体</b>", new Browser(site).Get("/bbs/thread-" + id + "-1.aspx"));
            string[] row = HomeRow(board);
            // The topic-count cell must equal the number of topic rows for the board.
            Assert.Equal(Value("select count(1) from [bbs_topic] where [section_id]=" + board), row[0]);
            // The expected post count is every topic plus every reply on the board, added in one
            // query.
            Assert.Equal(Value("select (select count(1) from [bbs_topic] where [section_id]=" + board + ")+(select count(1) from [bbs_reply] where [topic_id] in (select [id] from [bbs_topic] where [section_id]=" + board + "))"), row[1]);
            Assert.Contains("主题" + name, row[2]);
            // The author's topic counter goes from 0 to 1 for this fresh member.
            Assert.Equal("1", Value("select [topic_count] from [qn_user] where [username]='" + name + "'"));
        }

        [Fact]
        public void AReplyQuotingAnotherShowsInTheThreadWhoseHitsRise()
        {
            // One member opens the topic and a second one replies, so the reply comes from someone
            // other than the author.
            string id = Topic(LogIn(NewMember(3)), board, "回复" + Guid.NewGuid().ToString("N"));
            var b = LogIn(NewMember(3));
            Assert.Equal(Ok, Ajax(b, "add_reply", "cid", board, "aid", id, "title", "re", "content", "第一条"));
            // The topic has only one reply so far, so this query returns the id of the first
            // reply.
            string rid = Value("select [id] from [bbs_reply] where [topic_id]=" + id);
            // Passing rid makes the second reply quote the first; the page must then show the
            // commentBox markup for the quote.
            Assert.Equal(Ok, Ajax(b, "add_reply", "cid", board, "aid", id, "rid", rid, "content", "第二条"));
            string html = b.Get("/bbs/thread-" + id + "-1.aspx");
            Assert.Contains("1楼", html);
            Assert.Contains("<div class=\"commentBox\"><div class=\"commentInfo\">", html);
            Assert.Contains("第二条", html);
            // Both replies count, the quoting one included.
            Assert.Equal("2", Value("select [reply_count] from [bbs_topic] where [id]=" + id));
            // Hits is 1 because the single page view is b.Get above; posting through ajax adds
            // none.
            Assert.Equal("1", Value("select [hits] from [bbs_topic] where [id]=" + id));
        }

        [Fact]
        public void AModeratorSticksAndCommendsOthersMayNot()
        {
            string id = Topic(LogIn(NewMember(3)), board, "置顶" + Guid.NewGuid().ToString("N"));
            // A grade-3 member who is not a moderator is refused before the moderator acts.
            Assert.Contains("您没有权限操作帖子！", Ajax(LogIn(NewMember(3)), "stk_topic", "cid", board, "value", "true", "idarr", id));
            var mod = LogIn(moderator);
            // Only the moderator's list page carries the idarr check box for the topic.
            Assert.Contains("name=\"idarr\" value=\"" + id + "\"", mod.Get("/bbs/forum-" + board + "-1.aspx"));
            Assert.Equal(Ok, Ajax(mod, "stk_topic", "cid", board, "value", "true", "idarr", id));
            Assert.Equal(Ok, Ajax(mod, "cmd_topic", "cid", board, "value", "true", "idarr", id));
            var topic = Row("select [stick],[commend] from [bbs_topic] where [id]=" + id);
            // Both flags are joined into one string so that one assertion covers stick and
            // commend.
            Assert.Equal("1 1", topic[0] + " " + topic[1]);
            Assert.Contains("[置顶] <a href=\"thread-" + id + "-1.aspx\">", new Browser(site).Get("/bbs/forum-" + board + "-1.aspx"));
        }

        [Fact]
        public void ADeletedTopicLeavesTheBoardsCountsAndLastPostRight()
        {
            var b = LogIn(NewMember(3));
            string first = Topic(b, board, "先" + Guid.NewGuid().ToString("N"));
            // The counts are taken after the first topic and before the second, so deleting the
            // second must bring them back to these values.
            string[] before = HomeRow(board);
            string last = Topic(b, board, "后" + Guid.NewGuid().ToString("N"));
            Assert.Equal(Ok, Ajax(LogIn(moderator), "del_topic", "cid", board, "idarr", last));
            string[] after = HomeRow(board);
            Assert.Equal(before[0], after[0]);
            Assert.Equal(before[1], after[1]);
            Assert.Contains("thread-" + first + "-1.aspx", after[2]);
            // The board's stored last topic must fall back to the earlier topic once the later one
            // is deleted.
            Assert.Equal(first, Value("select [last_topic_id] from [bbs_section] where [id]=" + board));
        }

        [Fact]
        public void PostingNeedsALoginAndTheBoardsGrade()
        {
            // A Browser with no login is refused before the board's grade is checked.
            Assert.Contains("您未登录，请先登陆！", Ajax(new Browser(site), "add_topic", "cid", board, "title", "t", "content", "c"));
            // A grade-3 member is refused on highBoard, while the grade-1 member below succeeds,
            // so the smaller number is the higher grade here.
            Assert.Contains("您没有权限发帖！！", Ajax(LogIn(NewMember(3)), "add_topic", "cid", highBoard, "title", "t", "content", "c"));
            Topic(LogIn(NewMember(1)), highBoard, "高级" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void TheDailyLimitRefusesTheThirdPost()
        {
            // A fresh member starts at zero posts today, so with the limit of 2 from SetUp the
            // third topic is the first one refused.
            var b = LogIn(NewMember(3));
            Topic(b, board, "限一" + Guid.NewGuid().ToString("N"));
            Topic(b, board, "限二" + Guid.NewGuid().ToString("N"));
            Assert.Contains("您今天发帖的数量已超过上限！", Ajax(b, "add_topic", "cid", board, "title", "t", "content", "c"));
        }

        [Fact]
        public void TheRememberMeCookieLogsTheMemberInAgain()
        {
            string name = NewMember(3);
            LogIn(name, true);
            // A fresh member has only this login in the log, so top 1 reads the action written by
            // the remember-me login.
            Assert.Equal("论坛中心记住密码登陆", Value("select top 1 [action] from [qn_user_log] where [username]='" + name + "'"));
            var b = new Browser(site);
            // A Browser with no cookie gets the board page without the post button.
            Assert.DoesNotContain("value=\"发表主题\"", b.Get("/bbs/forum-" + board + "-1.aspx"));
            // The cookie value is the member name and the stored pass_code joined by "|", escaped
            // so the bar goes out as %7C.
            string cookie = "QuareNor_UserCode=" + Uri.EscapeDataString(name + "|" + Value("select [pass_code] from [qn_user] where [username]='" + name + "'"));
            // A raw HttpWebRequest carries only the hand-made cookie and none of the Browser's
            // session state, so the button can appear only if the cookie alone logs the member in.
            var req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(site.Url("/bbs/forum-" + board + "-1.aspx"));
            req.Headers[System.Net.HttpRequestHeader.Cookie] = cookie;
            using (var res = req.GetResponse())
            using (var r = new StreamReader(res.GetResponseStream()))
                Assert.Contains("value=\"发表主题\"", r.ReadToEnd());
        }

        [Fact]
        public void ThePostsListShowsAllPostsAndMyPosts()
        {
            string name = NewMember(3);
            var b = LogIn(name);
            string title = "列表" + Guid.NewGuid().ToString("N");
            Topic(b, board, title);
            // The full list is checked as a visitor; the my=1 list must show the title to its
            // author and hide it from another member.
            Assert.Contains(title, new Browser(site).Get("/bbs/article.aspx"));
            Assert.Contains(title, b.Get("/bbs/article.aspx?my=1"));
            Assert.DoesNotContain(title, LogIn(NewMember(3)).Get("/bbs/article.aspx?my=1"));
        }

        [Fact]
        public void JumpLinksGoToTheNeighbourTopicsAndTheReplysPage()
        {
            var b = LogIn(NewMember(3));
            string one = Topic(b, board, "跳一" + Guid.NewGuid().ToString("N"));
            string two = Topic(b, board, "跳二" + Guid.NewGuid().ToString("N"));
            Assert.Equal(Ok, Ajax(b, "add_reply", "cid", board, "aid", one, "content", "回复"));
            string rid = Value("select [id] from [bbs_reply] where [topic_id]=" + one);
            // The topics are created one after the other on the same board, so "one" is the
            // neighbour before "two" and "two" the one after "one".
            b.Get("/bbs/redirect.aspx?goto=prevpage&cid=" + board + "&fid=" + two);
            Assert.EndsWith("/bbs/thread-" + one + "-1.aspx", b.LastUri.AbsolutePath);
            b.Get("/bbs/redirect.aspx?goto=nextpage&cid=" + board + "&fid=" + one);
            Assert.EndsWith("/bbs/thread-" + two + "-1.aspx", b.LastUri.AbsolutePath);
            // The topic has a single reply, so both the reply's page and the last post lead to
            // page 1.
            b.Get("/bbs/redirect.aspx?goto=currpost&fid=" + one + "&rid=" + rid);
            Assert.EndsWith("/bbs/thread-" + one + "-1.aspx", b.LastUri.AbsolutePath);
            b.Get("/bbs/redirect.aspx?goto=lastpost&fid=" + one);
            Assert.EndsWith("/bbs/thread-" + one + "-1.aspx", b.LastUri.AbsolutePath);
        }

        [Fact]
        public void AnAttachmentDownloadsForAMemberAndSendsAVisitorToTheLogin()
        {
            // A unique file name under /uploadfiles keeps runs from overwriting each other's
            // attachments.
            string path = "/uploadfiles/bbs-" + Guid.NewGuid().ToString("N") + ".txt";
            Directory.CreateDirectory(Path.Combine(site.Root, "uploadfiles"));
            File.WriteAllText(site.Root + path, "附件内容");
            // The file size 12 is the UTF-8 length of the four CJK characters written above, 4 × 3
            // bytes. Grade 3 lets a plain member download, and the counter starts at 0.
            DbHelper.ExecuteSql("insert into [qn_attachment]([title],[file_path],[file_type],[file_size],[grade],[addtime],[down_count]) values('" + path + "','" + path + "','txt',12,3,getdate(),0)");
            string id = Value("select [id] from [qn_attachment] where [title]='" + path + "'");
            var visitor = new Browser(site);
            visitor.Get("/bbs/attach.ashx?id=" + id);
            // The visitor is sent to the login page, with the return path in gotourl.
            Assert.Contains("gotourl=/ucenter/login.aspx", visitor.LastUri.Query);
            var member = LogIn(NewMember(3));
            Assert.Equal("附件内容", member.Get("/bbs/attach.ashx?id=" + id));
            Assert.Equal("附件内容", member.Get("/Tools/Attach.ashx?id=" + id)); // the link the admin's upload answers
            // The two member downloads, through both handlers, raise the counter to 2; the
            // visitor's redirected request adds nothing.
            Assert.Equal("2", Value("select [down_count] from [qn_attachment] where [id]=" + id));
        }

        [Fact]
        public void TheAdminAddsEditsAndDeletesABoard()
        {
            var admin = new Browser(site);
            admin.LoginAdmin();
            string id = SetBoard(admin, "t=add", "0", "3", "");
            // A successful add lands on the manage page; the path is lowercased because the site
            // may answer in mixed case.
            Assert.EndsWith("/admin/bbs/manage.aspx", admin.LastUri.AbsolutePath.ToLower());
            // The edit link is HTML-encoded in the page, so the ampersand appears as &amp;.
            Assert.Contains("setsection.aspx?t=edit&amp;id=" + id, admin.Get("/admin/bbs/manage.aspx"));
            // The edit keeps the same id while it changes the title, the add grade to 1 and the
            // moderators to a two-name list.
            Assert.Equal(id, SetBoard(admin, "t=edit&id=" + id, "0", "1", "甲,乙", "改名" + id));
            // After an edit the redirect carries z=yes in its query.
            Assert.Contains("z=yes", admin.LastUri.Query);
            var row = Row("select [user_add_grade],[user_names] from [bbs_section] where [id]=" + id);
            Assert.Equal("1 甲,乙", row[0] + " " + row[1]);
            admin.Get("/admin/bbs/setsection.aspx?t=delete&id=" + id);
            Assert.False(DbHelper.Exists("select count(1) from [bbs_section] where [id]=" + id));
        }

        [Fact]
        public void TheAdminEditsATopicAndAnswersAReplyThatThenTakesNoQuote()
        {
            var b = LogIn(NewMember(3));
            string id = Topic(b, board, "编辑" + Guid.NewGuid().ToString("N"));
            Assert.Equal(Ok, Ajax(b, "add_reply", "cid", board, "aid", id, "content", "问"));
            string rid = Value("select [id] from [bbs_reply] where [topic_id]=" + id);
            var admin = new Browser(site);
            admin.LoginAdmin();
            admin.Submit("/admin/bbs/settopic.aspx?id=" + id, "txtTitle", "新标题" + id, "txtTopic", "新内容", "btnUpdate", "修改");
            var topic = Row("select [title],[content] from [bbs_topic] where [id]=" + id);
            Assert.Equal("新标题" + id + " 新内容", topic[0] + " " + topic[1]);
            // An admin reply is written into the reply's own content with an admin marker; after
            // that, members may no longer quote the reply, as the last line shows.
            admin.Submit("/admin/bbs/setreply.aspx?id=" + rid, "txtReply", "答", "btnUpdate", "回复");
            Assert.Contains("管理员admin回复", Value("select [content] from [bbs_reply] where [id]=" + rid));
            Assert.Contains("您没有权限回复管理员的评论", Ajax(b, "add_reply", "cid", board, "aid", id, "rid", rid, "content", "再问"));
        }
    }
}
