/*
 * HTTP handler that, for upload request types, checks for a logged-in session and registers a
 * per-session key, answering with hand-built JSON carrying success, error and key fields.
 * uploadimage and uploadattach need the admin session entry, uploadfile needs the user session
 * entry, and any other type fails. The key is the MD5 of a fixed prefix plus the session ID, so
 * repeated calls in one session give the same key. IRequiresSessionState makes Session available
 * here.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Web.ImgServer;
using QuareNor.Common;
using QuareNor.Pack;
using QuareNor.Safe;

namespace QuareNor.Cms.Web.Tools
{
    //这个类是方便iFrameUploader调用，和判断修改服务器文件是否有权限
    public class Pre_Return : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {

            // A missing type becomes "" and falls through to the final failure response.
            string type = context.Request.QueryString["type"] == null ? "" : context.Request.QueryString["type"].ToString();

            if (type == "uploadimage" || type == "uploadattach")
            {
                if (context.Session["QuareNor_Adminer"] != null)
                {
                    // Derived only from the session ID, so the key changes when the session does.
                    string key = Encrypter.MD5("QuareNor_Code" + context.Session.SessionID);
                    RegisterService RegisterService = new RegisterService();
                    // The key is registered under SiteConfig.AdminInterfaceKey, and it is sent
                    // back only when SetKey returns true; failure replies carry the text "null" as
                    // the key.
                    if (RegisterService.SetKey(SiteConfig.AdminInterfaceKey, key))
                    {
                        context.Response.Write("{\"success\": true, \"error\": \"null\", \"key\": \"" + key + "\"}");
                    }
                    else
                    {
                        context.Response.Write("{\"success\": false, \"error\": \"服务注册错误，请先检查文件服务器设置的外部密码！\", \"key\": \"null\"}");
                    }
                }
                else
                {
                    context.Response.Write("{\"success\": false, \"error\": \"您的账号已过期，请从新登陆！\", \"key\": \"null\"}");
                }
            }
            else if (type == "uploadfile")
            {
                if (context.Session["QuareNor_User"] != null)
                {
                    // Same derivation and the same AdminInterfaceKey as the admin branch; only the
                    // session entry checked and the failure message differ.
                    string key = Encrypter.MD5("QuareNor_Code" + context.Session.SessionID);
                    RegisterService RegisterService = new RegisterService();
                    if (RegisterService.SetKey(SiteConfig.AdminInterfaceKey, key))
                    {
                        context.Response.Write("{\"success\": true, \"error\": \"null\", \"key\": \"" + key + "\"}");
                    }
                    else
                    {
                        context.Response.Write("{\"success\": false, \"error\": \"您没有权限上传文件！\", \"key\": \"null\"}");
                    }
                }
                else
                {
                    context.Response.Write("{\"success\": false, \"error\": \"您的账号已过期，请从新登陆！\", \"key\": \"null\"}");
                }
            }
            else
            {
                context.Response.Write("{\"success\": false, \"error\": \"请从正确的地址登陆！\", \"key\": \"null\"}");
            }
        }

        public bool IsReusable
        {
            get
            {
                // Returning false means ASP.NET does not reuse an instance across requests.
                return false;
            }
        }
    }
}
