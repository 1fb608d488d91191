/*
 * Base page for the forum that, before rendering completes, removes expired online users and
 * records online counts, then decides login state from the session or, failing that, a cookie.
 * When the session entry is missing, IsLogined logs in again from a "name|code" cookie. On success
 * it replaces the code with a newly generated string, and on failure it empties the cookie.
 */
using System;
using QuareNor.Common;
using QuareNor.Cms.BLL;

namespace QuareNor.App.Bbs.Page
{
    public class BasePager : QuareNor.Cms.Page.SitePager
    {
        /// <summary>
        /// 触发PreRenderComplete后
        /// </summary>
        //===============================================================
        protected override void OnPreRenderComplete(System.EventArgs e)
        {

                //删除过期的在线用户
                //---------------------------
                QuareNor.Cms.BLL.User.DelOnlineUser();
                //记录论坛在线用户和最大在线人数
                //---------------------------
                QuareNor.Cms.BLL.User.CpuMaxOnline();

            base.OnPreRenderComplete(e);
        }

        public override bool IsLogined()
        {
            // Only the presence of this session entry is checked; its contents are not read here.
            string sessionKeyName = "QuareNor_User";
            string cookieKeyName = "QuareNor_UserCode";

            //验证模式
            //===============================================================
            if (Session[sessionKeyName] == null)
            {
                //从cookie重新登陆
                //---------------------------
                string cookieVal = Utils.GetCookie(cookieKeyName);
                if (cookieVal != "")
                {
                    string[] cookieValArray = cookieVal.Split('|');
                    // The cookie must split into exactly two parts, the user name and the previous
                    // code. Any other count returns false and leaves the cookie unchanged.
                    if (cookieValArray.Length == 2)
                    {
                        // The new string is created before Login and passed to it, so that the
                        // cookie can be rewritten with the same value once Login succeeds.
                        string newLongNoString = QuareNor.Cms.Custom.SysManager.GetLongNoString();
                        string strMessage = "";
                        if (QuareNor.Cms.BLL.User.Login(cookieValArray[0], cookieValArray[1], newLongNoString, out strMessage))
                        {
                            new QuareNor.Cms.BLL.User().Logined(cookieValArray[0]);
                            Utils.SetCookie(cookieKeyName, cookieValArray[0] + "|" + newLongNoString);
                            return true;
                        }
                        else
                        {
                            // Emptying a rejected cookie makes later requests fail the non-empty
                            // check above instead of retrying the login.
                            Utils.SetCookie(cookieKeyName, "");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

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
    }
}
