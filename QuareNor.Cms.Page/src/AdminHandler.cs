/*
 * Gates back-office requests before dispatching them. It takes the admin from session and resolves
 * the requested action to a public instance method by name. It then checks that method's
 * permission through SealeHelper, and only hands the request to SiteHandler.ProcessRequest when
 * the check passes. A failed check answers in a form that fits the action: a redirect to the
 * message page for view actions, or a JSON result for data actions.
 */
using System;
using System.Web;
using System.Reflection;
using LitJson;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 后台请求处理程序
    /// </summary>
    public class AdminHandler : SiteHandler, IHttpHandler
    {
        /// <summary>
        /// 当前管理员
        /// </summary>
        protected AdminerInfo adminer = null;

        /// <summary>
        /// 验证登录与Action权限(权限标识为类名)后再交给SiteHandler执行
        /// </summary>
        public new void ProcessRequest(HttpContext hContext)
        {
            context = hContext;
            adminer = context.Session["QuareNor_Adminer"] as AdminerInfo;
            string a = context.Request[RequestActionName];
            // An empty action falls back to IndexMethod. Matching ignores case, so action=list
            // finds List.
            MethodInfo methodInfo = this.GetType().GetMethod(string.IsNullOrEmpty(a) ? IndexMethod : a, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            // When no method matches, no permission check runs and the base handler receives the
            // request unchanged.
            if (methodInfo != null)
            {
                // A void action is treated as a page view. Any other return type is treated as a
                // data call that expects JSON.
                bool isShowView = methodInfo.ReturnType == typeof(void);
                Model_ActionResult result = SealeHelper.VerifyMethod(context, methodInfo, true, isShowView, this.ToString());
                if (!result.success)
                {
                    if (isShowView)
                    {
                        ShowMessager(result.error, false);
                    }
                    else
                    {
                        HandleHelper.GenerateResponse(context, JsonMapper.ToJson(result));
                    }
                    // Returning here keeps base.ProcessRequest from running the action after a
                    // failed check.
                    return;
                }
            }
            base.ProcessRequest(hContext);
        }

        /// <summary>
        /// 打开操作提示
        /// </summary>
        /// <param name="title">提示信息</param>
        /// <param name="isSucceed">是否成功</param>
        public void ShowMessager(string title, bool isSucceed)
        {
            // Each & in the current URL becomes %_%, so its query does not split the message
            // page's own query. {0} takes the title and {1} takes yes or no.
            string url = SiteConfig.AdminPath.Trim() + "/Message.aspx?message={0}&z={1}&url=" + context.Request.Url.ToString().Replace("&", "%_%");
            HandleHelper.Redirect(context, string.Format(url, title, isSucceed ? "yes" : "no"));
        }
    }
}
