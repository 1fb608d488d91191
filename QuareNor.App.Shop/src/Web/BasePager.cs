/*
 * Base class for shop front-end pages that adds login handling and small display helpers. When the
 * login type is 0, OnLoad alerts and redirects a user whose account was signed in elsewhere, then
 * continues normal loading. IsLogined accepts an existing session; failing that, it tries a
 * remember-me cookie of the form name|code. On success it rotates the cookie's code, and on
 * failure it clears the cookie. The remaining methods format discounts, images and dates for
 * templates.
 */
using System;
using System.Text;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.App.Shop.Web
{
    ///<summary>
    /// 商城前台页面基类
    ///</summary>
    public class BasePager : SitePager
    {
        /// <summary>
        /// Created lazily by GetUser and reused for the rest of the request.
        /// </summary>
        private IUser bllUser = null;

        protected override void OnLoad(EventArgs e)
        {
            if (UserConfig.UsersLoginType == 0)
            {
                if (IUser.DelAnyOnlineUser())
                {
                    JScript.AlertAndRedirect("您的账号已经在其他地方登陆，您已被迫下线！", Request.RawUrl);
                }
            }
            base.OnLoad(e);
        }

        private IUser GetUser()
        {
            if (bllUser == null)
            {
                bllUser = new IUser();
            }
            return bllUser;
        }

        /// <summary>
        /// 是否已登录（支持记住密码登陆）
        /// </summary>
        public override bool IsLogined()
        {
            string sessionKey = "QuareNor_User";
            if (Session[sessionKey] != null)
            {
                return true;
            }
            string cookieKey = "QuareNor_UserCode";
            string cookieValue = Utils.GetCookie(cookieKey);
            // An empty cookie value means no remembered login.
            if (cookieValue == "")
            {
                return false;
            }
            // The cookie must split on '|' into exactly two parts, the user name and a code.
            // Anything else is refused without calling the login layer.
            string[] parts = cookieValue.Split(new char[] { '|' });
            if (parts.Length != 2)
            {
                return false;
            }
            // A fresh code is generated for this login and written back into the cookie on
            // success, so each successful auto-login replaces the previous code.
            string newCode = SysManager.GetNoString();
            string message = "";
            if (GetUser().Login(parts[0], parts[1], newCode, out message))
            {
                string ip = Utils.GetRealIP().Trim();
                GetUser().Logined(parts[0], ip, "记住密码登陆");
                Utils.SetCookie(cookieKey, parts[0] + "|" + newCode);
                return true;
            }
            else
            {
                // A failed cookie login clears the cookie so later requests do not retry it.
                Utils.SetCookie(cookieKey, "");
                return false;
            }
        }

        public int GetUserId()
        {
            return IUser.GetOnlineUserId(GetUserName());
        }

        /// <summary>
        /// 折扣
        /// </summary>
        public string GetRebate(double goodsPrice, double marketPrice)
        {
            // The price ratio times ten, rounded to one decimal: price 45 against market price 60
            // gives 7.5. A market price of 0 gives Infinity or NaN under double division.
            return Math.Round(goodsPrice / marketPrice * 10, 1).ToString();
        }

        /// <summary>
        /// 第一张图片
        /// </summary>
        public string GetFirstImage(string sImage)
        {
            // "a.jpg,b.jpg" returns "a.jpg". A string with no comma, or one whose first character
            // is a comma (index 0), is returned whole.
            int index = sImage.IndexOf(",");
            if (index > 0)
            {
                return sImage.Substring(0, index);
            }
            return sImage;
        }

        /// <summary>
        /// 是否为七天内的新品
        /// </summary>
        public bool IsNewGoods(DateTime sTime)
        {
            // True while fewer than seven days have passed since sTime.
            return sTime.AddDays(7) > DateTime.Now;
        }

        /// <summary>
        /// 按格式输出图片列表
        /// </summary>
        public string GetImageFormat(string sImages, string sFormat, string nImage)
        {
            // Each image fills {0} of sFormat and nImage fills {1}. An empty list returns nImage
            // alone.
            if (sImages == "")
            {
                return nImage;
            }
            string[] images = sImages.Split(new char[] { ',' });
            StringBuilder sb = new StringBuilder();
            foreach (string image in images)
            {
                sb.Append(string.Format(sFormat, image, nImage));
            }
            return sb.ToString();
        }

        public long ConvertDateTime(DateTime time)
        {
            return Utils.ConvertDateTime(time);
        }
    }
}
