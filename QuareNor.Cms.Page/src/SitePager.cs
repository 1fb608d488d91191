/*
 * Base class for public site pages. Construction may show an error page depending on
 * Authorize.IsTimeOut, and loading shows the site-closed message when SiteConfig.State is
 * SiteClose. Pages gather template values into a TplDictionary that InitViewData or AssignData
 * creates on first use. Login state comes from DataHelper: IsLogined retries a login from a cookie
 * and rotates its code, and GetUserId caches the resolved id per page instance.
 */
using System;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Custom.Http;

namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 前台页面基类
    /// </summary>
    public class SitePager : System.Web.UI.Page
    {
        /// <summary>
        /// Null until InitViewData or AssignData runs, so ViewData returns null before then.
        /// </summary>
        internal TplDictionary<Object> _viewData = null; //页面数据

        public SitePager()
        {
            // Runs in the constructor, before any page event, whenever IsTimeOut returns false.
            if (!Authorize.IsTimeOut())
            {
                PageHelper.ShowError(this.Context, "您的网站试用期已过，请联系官网授权！", "请联系官网授权！", "http://www.vendor-site.example");
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Checked before base.OnLoad raises the Load event for derived handlers.
            if (SiteConfig.State == "SiteClose")
            {
                PageHelper.ShowError(this.Context, "网站已关闭", SiteConfig.SiteCloseCause, SiteConfig.SiteUrl);
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// 页面数据
        /// </summary>
        /// <value>页面数据</value>
        public TplDictionary<Object> ViewData
        {
            get
            {
                return _viewData;
            }
        }

        /// <summary>
        /// 分配页面数据
        /// </summary>
        public void InitViewData()
        {
            if (ViewData == null)
            {
                _viewData = new TplDictionary<object>();
            }
        }

        /// <summary>
        /// 分配页面数据
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="obj">值</param>
        public void AssignData(string key, object obj)
        {
            if (ViewData == null)
            {
                _viewData = new TplDictionary<object>();
            }
            // Setting an existing key replaces its value.
            ViewData[key] = obj;
        }

        /// <summary>
        /// 用户是否已登录解
        /// </summary>
        public virtual bool IsLogined()
        {
            if (!DataHelper.IsUserLogined())
            {
                //从cookie(用户名|密匙)重新登陆,成功后更换密匙
                string[] code = QuareNor.Common.Utils.GetCookie(KeyFlags.CookieUserCode).Split('|');
                // A fresh code is generated before the login and saved only when the login
                // succeeds, so each successful cookie login replaces the previous code.
                string newCode = SysManager.GetLongNoString();
                string err;
                if (code.Length == 2 && QuareNor.Cms.BLL.User.Login(code[0], code[1], newCode, out err))
                {
                    QuareNor.Common.Utils.SetCookie(KeyFlags.CookieUserCode, code[0] + "|" + newCode);
                }
            }
            // Checked again so that a successful cookie login is reflected in the result.
            return DataHelper.IsUserLogined();
        }

        /// <summary>
        /// 获取当前登录用户名
        /// </summary>
        public string GetUserName()
        {
            return DataHelper.GetOnlineUserName();
        }

        /// <summary>
        /// -1 means not yet resolved; after the first call it holds the user id or 0.
        /// </summary>
        int _userId = -1;       //用户ID
        /// <summary>
        /// 获取当前登录用户ID
        /// </summary>
        public int GetUserId()
        {
            if(_userId==-1)
            {
                string userName = GetUserName();
                if (userName != "")
                {
                    _userId = IUser.GetOnlineUserId(userName);
                }
                // Both an empty user name and a lookup returning -1 end as 0, so 0 means no
                // logged-in user and the lookup is not repeated.
                if(_userId==-1)
                {
                    _userId = 0;
                }
            }
            return _userId;
        }

        /// <summary>
        /// 加载动态页面路径
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>页面路径</returns>
        public string LoadDynamicPage(string path)
        {
            return DataHelper.GetDynamicFile(path);
        }

        /// <summary>
        /// 加载页面中控件的路径
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>页面路径</returns>
        public string LoadControlPage(string path)
        {
            return DataHelper.GetControlFile(path);
        }

        /// <summary>
        /// 获取请求(不包含request[ key]里的key)
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>返回结果</returns>
        public string GetRequest(string key)
        {
            return DataHelper.GetRequest(key);
        }
    }
}
