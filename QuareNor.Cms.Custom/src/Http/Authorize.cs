/*
 * Reads an authorization expiry once, in the static constructor, from a file under App_Data whose
 * name is the MD5 hash of the configured site domain. It then offers checks of that expiry against
 * the current local time.
 */
using System;
using System.IO;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom.Http
{
    /// <summary>
    /// 授权验证类
    /// </summary>
    public class Authorize
    {
        #region 属性
        //授权时间
        private static DateTime oTime;
        #endregion

        #region 构造函数
        /// <summary>
        /// DateTime.MaxValue stands for "no authorization loaded". It stays that way if the file is
        /// missing or empty, if it names another domain, or if any step throws, because the empty
        /// catch swallows every exception.
        /// </summary>
        static Authorize()
        {
            oTime = DateTime.MaxValue;
            try
            {
                string filename = SiteConfig.RootPath + "App_Data\\" + Encrypter.MD5(SiteConfig.DoMain) + ".dat";
                if (File.Exists(filename))
                {
                    string str = Utils.ReadFile(filename);
                    if (str != "")
                    {
                        Model_Authorize rtd = Utils.DeserializeText<Model_Authorize>(str);
                        if (rtd != null && rtd.oauthDoMain == SiteConfig.DoMain)
                        {
                            oTime = rtd.oauthTime;
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        public static bool IsTimeOut()
        {
            if (oTime != DateTime.MaxValue)
            {
                if (DateTime.Now > oTime)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 是否被授权
        /// </summary>
        public static bool IsAuthorize()
        {
            // True only when an expiry was loaded and that moment has not yet passed, so a missing
            // record counts as unauthorized.
            if (oTime == DateTime.MaxValue || oTime < DateTime.Now)
                return false;
            return true;
        }
    }
}
