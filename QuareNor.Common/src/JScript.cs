/*
 * Writes an inline script that shows an alert and navigates, then ends the response.
 */
using System.Web;

namespace QuareNor.Common
{
    /// <summary>
    /// 输出客户端脚本
    /// </summary>
    public class JScript
    {
        /// <summary>
        /// 弹出提示后转到指定页面，并结束当前请求
        /// </summary>
        public static void AlertAndRedirect(string message, string toURL)
        {
            HttpResponse response = HttpContext.Current.Response;
            // JavaScriptStringEncode escapes quotes and backslashes, so neither value can close
            // the string literal.
            response.Write("<script type=\"text/javascript\">alert(\"" + HttpUtility.JavaScriptStringEncode(message)
                + "\");window.location.href=\"" + HttpUtility.JavaScriptStringEncode(toURL) + "\";</script>");
            response.End();
        }
    }
}
