/*
 * Answers AJAX posts with small JSON strings. ProcessRequest takes the host of the referrer, or of
 * the request URL when there is no referrer, and goes on only for localhost, the configured domain
 * or one of its subdomains. It then reads the session user and dispatches on "a" to AddDataForm or
 * AddComment. An unknown action gets the default unknown-error reply.
 */
using System;
using System.Web;
using System.Web.SessionState;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Tools
{
    /// <summary>
    /// IRequiresSessionState gives the handler session access, which the user lookup and the login
    /// check both need.
    /// </summary>
    public class Ajax : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Set in ProcessRequest and read only by AddComment; AddDataForm has its own local with
        /// the same name.
        /// </summary>
        private string userName = "";
        public void ProcessRequest(HttpContext context)
        {
            Uri uri = context.Request.UrlReferrer;
            if (uri == null)
            {
                uri = context.Request.Url;
            }
            if (uri != null)
            {
                string host = uri.Host.ToLower();
                // The host is lowercased before the comparison. The EndsWith test needs a dot
                // before the domain, so a host that only ends in the same letters does not pass.
                if (host == "localhost" || host == QuareNor.Cms.Custom.SiteConfig.DoMain || host.EndsWith("." + QuareNor.Cms.Custom.SiteConfig.DoMain))
                {
                    string action = context.Request["a"];
                    string result = "{\"success\": false, \"error\": \"未知错误！\"}";
                    if (context.Session["QuareNor_User"] != null)
                    {
                        userName = context.Session["QuareNor_User"].ToString();
                    }
                    switch (action)
                    {
                        case "add_dataform": result = AddDataForm(context); break;
                        case "add_comment": result = AddComment(context); break;
                    }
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

        public bool IsReusable
        {
            get
            {
                // False makes ASP.NET create a new handler for each request, so userName never
                // carries over from an earlier request.
                return false;
            }
        }

        private string AddComment(HttpContext context)
        {
            int gid = 0, aid = 0;
            int.TryParse(context.Request["gid"], out gid);
            int.TryParse(context.Request["aid"], out aid);
            string content = context.Request.Form["content"] == null ? "" : context.Request.Form["content"].Trim();
            // gid and aid are 0 when missing or non-numeric. AddCommentContent returns an empty
            // string on success; otherwise its message goes into the reply's error field.
            string strErr = new Comment().AddCommentContent(gid, aid, userName, content, true);
            return strErr == "" ? "{\"success\": true, \"error\": \"null\"}" : "{\"success\": false, \"error\": \"" + strErr + "\"}";
        }

        private string AddDataForm(HttpContext context)
        {
            try
            {
                string s_formid = context.Request["formid"] == null ? "" : context.Request["formid"].Trim();
                // Each check returns at once with its own message, in this order: numeric id,
                // existing form, enabled form (state not 0), captcha when is_captcha is 1, and
                // login when is_logined is 1.
                if (!Utils.IsNumeric(s_formid)) { return "{\"success\": false, \"error\": \"操作表单错误，formid参数错误！\"}"; }
                DataForm bllForm = new DataForm();
                DataFormInfo dfInfo = bllForm.GetDataFormInfo(int.Parse(s_formid));
                if (dfInfo == null) { return "{\"success\": false, \"error\": \"操作表单错误，formid表单不存在！\"}"; }
                if (dfInfo.state == 0) { return "{\"success\": false, \"error\": \"操作表单错误，表单已禁用！\"}"; }
                if (dfInfo.is_captcha == 1)
                {
                    string captcha = context.Request["captcha"] == null ? "" : context.Request["captcha"].Trim();
                    QuareNor.Pack.Imager.VerifyCoder vcoder = new QuareNor.Pack.Imager.VerifyCoder();
                    vcoder.context = context;
                    // An empty captcha is refused; any other value is compared without regard to
                    // case.
                    if (captcha == "" || (captcha.ToLower() != vcoder.Get().ToLower()))
                    {
                        return "{\"success\": false, \"error\": \"操作表单错误，验证码错误或为空！\"}";
                    }
                }
                // This local hides the userName field, so it is filled only when the form requires
                // a login; on other forms no session name is applied.
                string userName = "";
                string field_username = UserConfig.GetFieldName("username");
                if (dfInfo.is_logined == 1)
                {
                    string sessionUser = "QuareNor_User";
                    if (context.Session[sessionUser] == null)
                    {
                        return "{\"success\": false, \"error\": \"操作表单错误，您未登陆请先登陆后再操作！\"}";
                    }
                    else
                    {
                        userName = context.Session[sessionUser].ToString();
                    }
                }
                // operate_fields is a comma list. Only entries that split on ":" into exactly two
                // parts are used, and the first part is the key. Posted values arrive as "dat_"
                // plus that key.
                string[] arr_field = dfInfo.operate_fields.Split(',');
                foreach (string r in arr_field)
                {
                    string[] arr_field_r = Utils.SplitString(r, ":");
                    if (arr_field_r.Length == 2)
                    {
                        string k = arr_field_r[0].Trim();
                        if (context.Request.Form["dat_" + k] != null)
                        {
                            string v = context.Request.Form["dat_" + k].Trim();
                            dfInfo.AddField(k, v);
                        }
                        // For the configured username field, SetField is called with the session
                        // name after any posted value for that key was added.
                        if (k == field_username)
                        {
                            if (userName != "")
                            {
                                dfInfo.SetField(k, userName);
                            }
                        }
                    }
                }
                if (bllForm.AddRecord(dfInfo))
                {
                    return "{\"success\": true, \"error\": \"null\"}";
                }
                else
                {
                    return "{\"success\": false, \"error\": \"操作表单错误，添加数据失败！\"}";
                }
            }
            catch
            {
                // Any exception thrown in the steps above becomes this single generic reply.
                return "{\"success\": false, \"error\": \"操作表单异常！\"}";
            }
        }
    }
}
