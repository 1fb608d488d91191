/*
 * Shop page base that treats a user as logged in when the session holds the user entry. Otherwise
 * it tries to log in again from a name|code cookie. A successful cookie login gets a fresh code
 * from SysManager.GetLongNoString and writes it back, so every success replaces the stored code,
 * while a failed login clears the cookie. GetUserId maps the current user name to its id field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;

namespace QuareNor.App.Shop.Page
{
    /// <summary>
    /// 基类
    /// </summary>
    public class BasePager : Cms.Page.SitePager
    {

        protected override void OnPreRenderComplete(EventArgs e)
        {
            base.OnPreRenderComplete(e);
        }

        public override bool IsLogined()
        {
            string userCookieName = "QuareNor_User";
            string userCodeName = "QuareNor_UserCode";
            // The session check comes first, so the cookie is read only when the session has no
            // user entry.
            if (Session[userCookieName] == null)
            {
                //从cookie中获取
                string cookieUser = Utils.GetCookie(userCodeName);
                if (cookieUser != "")
                {
                    string[] tmpStrs = cookieUser.Split('|');
                    // A cookie that does not split into exactly two parts, such as one with an
                    // extra |, is rejected and left as it is.
                    if (tmpStrs.Length == 2)
                    {
                        string reverseCode = SysManager.GetLongNoString(); //唯一验证字符串，以便可单点登录....

                        string msg = "";
                        if (QuareNor.Cms.BLL.User.Login(tmpStrs[0], tmpStrs[1], reverseCode, out msg))
                        {
                            //写入cookie及session
                            new User().Logined(tmpStrs[0]);
                            // The cookie keeps the name but swaps the code for the one just passed
                            // to Login.
                            Utils.SetCookie(userCodeName, tmpStrs[0] + "|" + reverseCode);
                            return true;
                        }
                        else
                        {
                            Utils.SetCookie(userCodeName, "");
                            return false;
                        }
                    }
                    else
                    { return false; }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        public int GetUserId()
        {
            string strId = QuareNor.Cms.BLL.User.GetObjectString(GetUserName(), WebConfig.GetUserField("id"));
            int id = 0;
            // Returns 0 when the lookup gives empty or non-numeric text.
            int.TryParse(strId, out id);
            return id;
        }
    }
}
