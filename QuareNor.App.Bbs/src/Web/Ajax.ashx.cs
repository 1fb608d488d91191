/*
 * Answers the forum pages' AJAX calls with a small JSON object that carries a success flag and an
 * error text. ProcessRequest accepts a call only when the host of its referrer (or, without one,
 * of the request URL) is localhost, the configured site domain or a subdomain of it. It then
 * copies the session user into userName and dispatches on the "a" parameter. AddTopic and AddReply
 * run the same chain of checks before converting UBB content to HTML and storing it: login, forum
 * open, image code, section exists and is unlocked, user grade, daily count. The stick, commend
 * and delete actions first call VerifyTopic, which requires the user to be a section moderator,
 * and then act on each numeric id in the comma-separated idarr. Every action catches all
 * exceptions and returns a failure JSON instead of throwing.
 */
using System;
using System.Web;
using System.Web.SessionState;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Safe;
using QuareNor.Pack.Editer;
using QuareNor.Pack.Editer.Ubb;
using QuareNor.Pack.Imager;
using QuareNor.App.Bbs.Model;
using QuareNor.App.Bbs.BLL;

namespace QuareNor.App.Bbs.Web
{
    /// <summary>
    /// Ajax 的摘要说明
    /// </summary>
    public class Ajax : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Name of the cookie written on a persistent login, whose value has the form
        /// "name|passcode".
        /// </summary>
        string quarenorCookieUcode = "QuareNor_UserCode";
        /// <summary>
        /// Set by ProcessRequest from the session before any action runs; every action treats an
        /// empty value as not logged in, so it must be filled before dispatch.
        /// </summary>
        string userName = "";//当前登陆的用户名

        public void ProcessRequest(HttpContext context)
        {
            // The Referer header is preferred; when the browser sends none, the request's own URL
            // is checked instead.
            Uri url = context.Request.UrlReferrer;
            if (url == null)
                url = context.Request.Url;
            if (url != null)
            {
                string domain = url.Host.ToLower();
                // The host is lowercased and matched exactly or as a dotted suffix: with DoMain
                // "site.com", "bbs.site.com" passes, while "othersite.com" fails because it lacks
                // the leading dot.
                if (domain == "localhost" || domain == SiteConfig.DoMain || domain.EndsWith("." + SiteConfig.DoMain))
                {
                    string action = context.Request["a"];
                    // Returned unchanged when "a" is missing or matches no case below.
                    string result = "{\"success\": false, \"error\": \"操作失败，参数错误！\"}";
                    // The session entry holds the user name as set by the login flow; without it
                    // userName stays empty.
                    if (context.Session["QuareNor_User"] != null)
                    {
                        userName = context.Session["QuareNor_User"].ToString();
                    }

                    switch (action)
                    {
                        case "log_user":
                            result = LoginUser(context);
                            break;
                        case "add_topic":
                            result = AddTopic(context);
                            break;
                        case "add_reply":
                            result = AddReply(context);
                            break;
                        case "stk_topic":
                            result = StickTopic(context);
                            break;
                        case "cmd_topic":
                            result = CommendTopic(context);
                            break;
                        case "del_topic":
                            result = DeleteTopic(context);
                            break;
                    }
                    // Every branch yields a JSON string, so one write covers all actions.
                    context.Response.Write(result);
                }
                else
                {
                    context.Response.Write("{\"success\": false, \"error\": \"操作失败，非法请求！\"}");
                }
            }
            else
            {
                context.Response.Write("{\"success\": false, \"error\": \"操作失败，非法访问！\"}");
            }
        }

        /// <summary>
        /// False makes ASP.NET build a new handler per request, so the userName field never carries
        /// over from one request to another.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Passes the posted name and password to IUser.Login, which supplies the error text
        /// through its out parameter; on success it records the login and optionally sets up the
        /// remember-me cookie.
        /// </summary>
        private string LoginUser(HttpContext context)
        {
            try
            {
                // Login assigns error as an out parameter, so this starting value never reaches
                // the response.
                string error = "null";
                string nickort = context.Request["userName"] == null ? "" : context.Request["userName"].Trim();
                string password = context.Request["password"] == null ? "" : context.Request["password"].Trim();
                string persistent = context.Request["persistent"] == null ? "" : context.Request["persistent"].Trim();

                QuareNor.Cms.BLL.IUser bll = new QuareNor.Cms.BLL.IUser();
                if (bll.Login(nickort, password, out error))
                {
                    string action = "论坛中心登陆";

                    // Only the exact text "true" turns on persistent login; any other value, or a
                    // missing one, gives an ordinary session login.
                    if (persistent == "true")
                    {
                        //持久登陆，更新密码验证码和cookies
                        string pass_code = SysManager.GetNoString();
                        // A fresh code is saved for the user and the same code goes into the
                        // cookie, so the stored code and the cookie value match after this call.
                        bll.UpdatePassCode(nickort, pass_code);
                        Utils.SetCookie(quarenorCookieUcode, nickort + "|" + pass_code);
                        action = "论坛中心记住密码登陆";
                    }
                    //更新登陆时间、登陆IP
                    string userip = Utils.GetRealIP().Trim();
                    // The action text passed here differs for remembered logins, so the login
                    // record shows which kind it was.
                    bll.Logined(nickort, userip, action);
                    return "{\"success\": true, \"error\": \"" + error + "\"}";
                }
                return "{\"success\": false, \"error\": \"" + error + "\"}";
            }
            catch
            {
                return "{\"success\": false, \"error\": \"登录失败！\"}";
            }
        }

        /// <summary>
        /// 添加主题
        /// </summary>
        private string AddTopic(HttpContext context)
        {
            try
            {
                //'检测是否登录
                if (userName == "")
                {
                    return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                }

                int sectionId = 0;
                // A missing or non-numeric cid leaves sectionId at 0, which is still passed to
                // GetSectionInfo below.
                int.TryParse(context.Request["cid"], out sectionId);

                //'获取论坛实体
                BbsInfo bbsModel = BbsConfig.GetBbsInfo();
                // A state of 0 means the forum is closed.
                if (bbsModel != null && bbsModel.state == 0)
                {
                    return "{\"success\": false, \"error\": \"论坛已关闭！\"}";
                }
                //'验证码
                if (bbsModel.verify_imager == 1)
                {
                    string prand = context.Request["rnd"] == null ? "" : context.Request["rnd"].Trim();
                    VerifyCoder vc = new VerifyCoder();
                    vc.context = context;
                    if (prand == "" || prand.ToLower() != vc.Get().ToLower())
                    {
                        return "{\"success\": false, \"error\": \"验证码错误或为空！\"}";
                    }
                }

                Section csbll = new Section();
                SectionInfo sectionModel = csbll.GetSectionInfo(sectionId);
                if (sectionModel == null)
                {
                    return "{\"success\": false, \"error\": \"请从正确的地址操作帖子！\"}";
                }
                // A msg_locked value of 1 stops all posting in the section.
                if (sectionModel.msg_locked == 1)
                {
                    return "{\"success\": false, \"error\": \"已禁用发帖功能！\"}";
                }

                // The grade is looked up by user name, with the column names mapped through
                // UserConfig; a non-numeric result is taken to mean the user does not exist.
                string grade = QuareNor.Cms.BLL.IUser.GetObjectString(UserConfig.GetFieldName("grade"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
                if (!Utils.IsNumeric(grade))
                {
                    return "{\"success\": false, \"error\": \"用户名错误！！\"}";
                }
                // A smaller grade number passes: with user_add_grade 3, a user of grade 2 may post
                // and one of grade 4 is refused.
                if (int.Parse(grade) > sectionModel.user_add_grade)
                {
                    return "{\"success\": false, \"error\": \"您没有权限发帖！！\"}";
                }

                int userId = QuareNor.Cms.BLL.IUser.GetOnlineUserId(userName);

                Topic bbs = new Topic();
                // Selects the same-day condition for the database in use, with Access syntax or
                // SQL Server syntax.
                string DtSql = SiteConfig.IsAccess ? " and datediff('d',addtime,Now())=0" : " and datediff(day,addtime,getdate())=0";
                int countRe = bbs.GetCount(" and user_id=" + userId + " " + DtSql);
                // A limit of -1 means no limit; with a limit of 5 and 5 topics already posted
                // today, the sixth is refused.
                if (bbsModel.user_today_count != -1 && countRe >= bbsModel.user_today_count)
                {
                    return "{\"success\": false, \"error\": \"您今天发帖的数量已超过上限！\"}";
                }

                string content = context.Request["content"] == null ? "" : context.Request["content"].Trim();
                // Encoding comes first so that user markup is inert; only afterwards do [code]
                // tags become pre blocks, which would be escaped as well if this order were
                // reversed.
                content = HttpUtility.HtmlEncode(content).Replace("[code]", "<pre class=\"prettyprint\">").Replace("[/code]", "</pre>");

                PostpramsInfo ubbInfo = new PostpramsInfo();
                // Images are rendered unless the section has image_locked set to 1.
                ubbInfo.Showimages = sectionModel.image_locked == 1 ? 0 : 1;
                ubbInfo.Smileyoff = 1;//表情全部关闭
                ubbInfo.Sdetail = content;

                UbbHelper ubbHelper = new UbbHelper();
                ubbHelper.Root_Path = "/tools/editer/discuz";
                // The UBB converter turns the remaining UBB tags in the encoded text into HTML.
                content = ubbHelper.UbbToHtml(ubbInfo);
                //检测关键字
                if (!QuareNor.Cms.BLL.Sys.CheckFilters(new string[] { userName, content }))
                {
                    return "{\"success\": false, \"error\": \"发表帖子中有不合法的关键字！\"}";
                }

                string ip = Utils.GetRealIP();
                QuareNor.Cms.BLL.Channel channelBll = new QuareNor.Cms.BLL.Channel();

                TopicInfo info = new TopicInfo();
                info.no = SysManager.GetNoString();
                // An empty or null IP is stored as a single space.
                info.ip = (ip == null || ip == string.Empty) ? " " : ip;
                info.title = HttpUtility.HtmlEncode(context.Request["title"]);
                info.section_id = sectionId;
                info.content = content;
                info.commend = 0;
                info.stick = 0;
                // New topics always start neither commended nor stuck, with publish 0.
                info.publish = 0;
                info.addtime = System.DateTime.Now;
                info.user_id = userId;
                // Starts equal to the creation time, since no reply exists yet.
                info.last_reply_time = System.DateTime.Now;

                if (bbs.Add(info))
                {
                    return "{\"success\": true, \"error\": \"null\"}";
                }

                return "{\"success\": false, \"error\": \"发表帖子失败！\"}";
            }
            catch
            {
                return "{\"success\": false, \"error\": \"发表帖子异常！\"}";
            }
        }

        /// <summary>
        /// 添加回帖
        /// </summary>
        private string AddReply(HttpContext context)
        {
            // Runs the same checks as AddTopic, then also requires the topic to belong to the
            // given section, and either edits the reply rid or adds a new reply to topic aid.
            try
            {
                //'检测是否登录
                if (userName == "")
                {
                    return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                }

                int sectionId = 0;
                int.TryParse(context.Request["cid"], out sectionId);
                int topicId = 0;
                int.TryParse(context.Request["aid"], out topicId);
                int replyId = 0;
                // A non-zero rid selects editing of an existing reply; a missing or zero rid adds
                // a new one.
                int.TryParse(context.Request["rid"], out replyId);

                //'获取论坛实体
                BbsInfo bbsModel = BbsConfig.GetBbsInfo();
                if (bbsModel != null && bbsModel.state == 0)
                {
                    return "{\"success\": false, \"error\": \"论坛已关闭！\"}";
                }
                //'验证码
                if (bbsModel.verify_imager == 1)
                {
                    string prand = context.Request["rnd"] == null ? "" : context.Request["rnd"].Trim();
                    VerifyCoder vc = new VerifyCoder();
                    vc.context = context;
                    if (prand == "" || prand.ToLower() != vc.Get().ToLower())
                    {
                        return "{\"success\": false, \"error\": \"验证码错误或为空\"}";
                    }
                }

                //'获取板块的实体
                Section csbll = new Section();
                SectionInfo sectionModel = csbll.GetSectionInfo(sectionId);
                if (sectionModel == null)
                {
                    return "{\"success\": false, \"error\": \"请从正确的地址操作帖子！\"}";
                }
                if (sectionModel.msg_locked == 1)
                {
                    return "{\"success\": false, \"error\": \"已禁用发帖功能！\"}";
                }

                string grade = QuareNor.Cms.BLL.IUser.GetObjectString(UserConfig.GetFieldName("grade"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
                if (!Utils.IsNumeric(grade))
                {
                    return "{\"success\": false, \"error\": \"用户名错误！！\"}";
                }
                if (int.Parse(grade) > sectionModel.user_add_grade)
                {
                    return "{\"success\": false, \"error\": \"您没有权限发帖！！\"}";
                }

                int userId = QuareNor.Cms.BLL.IUser.GetOnlineUserId(userName);

                // Ties aid to cid, so a reply can only be made to a topic inside the section whose
                // rules were just checked.
                if (new Topic().GetCount(" and [id]=" + topicId + " and section_id=" + sectionId) == 0)
                {
                    return "{\"success\": false, \"error\": \"请从正确的地址操作帖子！\"}";
                }

                Reply bbs = new Reply();
                string DtSql = SiteConfig.IsAccess ? " and datediff('d',addtime,Now())=0" : " and datediff(day,addtime,getdate())=0";
                // Counts only today's replies, so the daily limit applies separately to replies
                // and to topics.
                int countRe = bbs.GetCount(" and user_id=" + userId + " " + DtSql);
                if (bbsModel.user_today_count != -1 && countRe >= bbsModel.user_today_count)
                {
                    return "{\"success\": false, \"error\": \"您今天发帖的数量已超过上限！\"}";
                }

                string content = context.Request["content"] == null ? "" : context.Request["content"].Trim();
                content = HttpUtility.HtmlEncode(content).Replace("[code]", "<pre class=\"prettyprint\">").Replace("[/code]", "</pre>");

                PostpramsInfo ubbInfo = new PostpramsInfo();
                ubbInfo.Showimages = sectionModel.image_locked == 1 ? 0 : 1;
                ubbInfo.Smileyoff = 1;//表情全部关闭
                ubbInfo.Sdetail = content;

                UbbHelper ubbHelper = new UbbHelper();
                ubbHelper.Root_Path = "/tools/editer/discuz";
                content = ubbHelper.UbbToHtml(ubbInfo);
                //'检测关键字
                if (!QuareNor.Cms.BLL.Sys.CheckFilters(new string[] { userName, content }))
                {
                    return "{\"success\": false, \"error\": \"回帖中有不合法的关键字\"}";
                }

                string error = "";
                if (replyId != 0)
                {
                    bbs.UpdateContent(topicId, replyId, userId, content, bbsModel.reply_style, (sectionModel.msg_locked == 1), out error);
                }
                else
                {
                    string title = context.Request["title"] == null ? "" : context.Request["title"].Trim();
                    bbs.AddContent(topicId, userId, HttpUtility.HtmlEncode(title), content, bbsModel.reply_style, (sectionModel.msg_locked == 1), out error);
                }

                // An empty error text from Reply means success; any other text is returned as the
                // failure message.
                return error == "" ? "{\"success\": true, \"error\": \"null\"}" : "{\"success\": false, \"error\": \"" + error + "\"}";
            }
            catch
            {
                return "{\"success\": false, \"error\": \"添加回帖异常！\"}";
            }
        }

        /// <summary>
        /// 设置帖子置顶
        /// </summary>
        private string StickTopic(HttpContext context)
        {
            try
            {
                if (userName == "")
                {
                    return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                }

                //验证用户操作权限
                string result = VerifyTopic(context);
                // VerifyTopic returns "" when the user may moderate and otherwise a ready failure
                // JSON, which is passed back unchanged.
                if (result != "")
                {
                    return result;
                }

                // "true" sets stick to 1; any other value, or none, sets it to 0.
                string value = context.Request["value"];
                string idarr = context.Request["idarr"];
                // A missing idarr is null, so this test passes and Split throws, which the catch
                // turns into the generic failure message.
                if (idarr != "")
                {
                    Topic bll = new Topic();
                    foreach (string id in idarr.Split(','))
                    {
                        // Non-numeric entries are skipped without error: "3,x,7" updates topics 3
                        // and 7.
                        if (Utils.IsNumeric(id))
                        {
                            var fields = new System.Collections.Generic.List<QuareNor.Cms.Custom.Model_Field>();
                            fields.Add(new QuareNor.Cms.Custom.Model_Field("integer", "stick", value == "true" ? "1" : "0"));
                            // The section_id condition limits the update to topics in the section
                            // the user was verified for.
                            bll.Update(fields, "and [id]=" + id + " and section_id=" + int.Parse(context.Request["cid"]));
                        }
                    }
                }

                return "{\"success\": true, \"error\": \"null\"}";
            }
            catch
            {
                return "{\"success\": false, \"error\": \"操作帖子异常！\"}";
            }
        }

        /// <summary>
        /// 设置帖子推荐
        /// </summary>
        private string CommendTopic(HttpContext context)
        {
            try
            {
                if (userName == "")
                {
                    return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                }

                //验证用户操作权限
                string result = VerifyTopic(context);
                if (result != "")
                {
                    return result;
                }

                string value = context.Request["value"];
                string idarr = context.Request["idarr"];
                if (idarr != "")
                {
                    Topic bll = new Topic();
                    foreach (string id in idarr.Split(','))
                    {
                        if (Utils.IsNumeric(id))
                        {
                            var fields = new System.Collections.Generic.List<QuareNor.Cms.Custom.Model_Field>();
                            // Same per-id update as StickTopic, writing 1 or 0 to the commend
                            // column instead.
                            fields.Add(new QuareNor.Cms.Custom.Model_Field("integer", "commend", value == "true" ? "1" : "0"));
                            bll.Update(fields, "and [id]=" + id + " and section_id=" + int.Parse(context.Request["cid"]));
                        }
                    }
                }

                return "{\"success\": true, \"error\": \"null\"}";
            }
            catch
            {
                return "{\"success\": false, \"error\": \"操作帖子异常！\"}";
            }
        }

        /// <summary>
        /// 删除帖子
        /// </summary>
        private string DeleteTopic(HttpContext context)
        {
            try
            {
                if (userName == "")
                {
                    return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                }

                //验证用户操作权限
                string result = VerifyTopic(context);
                if (result != "")
                {
                    return result;
                }

                string idarr = context.Request["idarr"];
                if (idarr != "")
                {
                    Topic bll = new Topic();
                    foreach (string id in idarr.Split(','))
                    {
                        // Delete takes only an id, so membership in the verified section is
                        // checked first with a count; ids from other sections are skipped.
                        if (Utils.IsNumeric(id) && bll.GetCount(" and [id]=" + id + " and section_id=" + int.Parse(context.Request["cid"])) > 0)
                        {
                            bll.Delete(int.Parse(id));
                        }
                    }
                }
                return "{\"success\": true, \"error\": \"null\"}";
            }
            catch
            {
                return "{\"success\": false, \"error\": \"操作帖子异常！\"}";
            }
        }

        /// <summary>
        /// 验证用户操作权限
        /// </summary>
        private string VerifyTopic(HttpContext context)
        {
            try
            {
                // Repeats the login check so that this method also works on its own.
                if (userName == "")
                {
                    return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                }

                int sectionId = 0;
                int.TryParse(context.Request["cid"], out sectionId);

                //'获取论坛实体
                BbsInfo bbsModel = BbsConfig.GetBbsInfo();
                // A state of 0 means the forum is closed; moderation is refused then as well.
                if (bbsModel != null && bbsModel.state == 0)
                {
                    return "{\"success\": false, \"error\": \"论坛已关闭！\"}";
                }

                Section csbll = new Section();
                SectionInfo sectionModel = csbll.GetSectionInfo(sectionId);
                if (sectionModel == null)
                {
                    return "{\"success\": false, \"error\": \"请从正确的地址操作帖子！\"}";
                }
                // Sections locked for posting also refuse moderation.
                if (sectionModel.msg_locked == 1)
                {
                    return "{\"success\": false, \"error\": \"已禁用发帖功能！\"}";
                }

                // Wrapping both sides in commas forces a whole-name match: with user_names
                // "tom,jerry", the name "jerr" fails because ",jerr," is not in ",tom,jerry,".
                string userNames = "," + sectionModel.user_names + ",";
                if (!userNames.Contains("," + userName + ","))
                {
                    return "{\"success\": false, \"error\": \"您没有权限操作帖子！\"}";
                }

                return "";
            }
            catch
            {
                return "{\"success\": false, \"error\": \"操作帖子异常！\"}";
            }
        }
    }
}
