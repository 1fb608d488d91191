using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 系统键标识集合
    /// </summary>
    public class Key_Flags
    {
        /// <summary>
        /// Session标识
        /// </summary>
        public const string SessionAdminer = "QuareNor.SessionAdminer";
        /// <summary>
        /// Session标识
        /// </summary>
        public const string SessionUser = "QuareNor.SessionUser";
        /// <summary>
        /// Session标识
        /// </summary>
        public const string SessionCode = "QuareNor.SessionCode";
        /// <summary>
        /// Session标识
        /// </summary>
        public const string SessionOauth = "QuareNor.SessionOauth";
        /// <summary>
        /// Cookie标识
        /// </summary>
        public const string CookieUserCode = "QuareNor.CookieUserCode";
        /// <summary>
        /// Cookie标识
        /// </summary>
        public const string CookieChannelId = "QuareNor.CookieChannelId";

        /// <summary>
        /// 网站的运行状态
        /// </summary>
        public const string SiteClose = "SiteClose";
        /// <summary>
        /// Counterpart of SiteClose. Being const, these strings are copied into calling assemblies
        /// at compile time, so changing one means rebuilding those assemblies.
        /// </summary>
        public const string SiteOpen = "SiteOpen";

        /// <summary>
        /// 类名的前缀 用于验证类名的合法性
        /// </summary>
        public const string AdminClassPrefix = "QuareNor_Admin_";

        /// <summary>
        /// Site-side counterpart of AdminClassPrefix, used for the same class-name check.
        /// </summary>
        public const string SiteClassPrefix = "QuareNor_Site_";

        /// <summary>
        /// 超级管理员的账户名
        /// </summary>
        public const string SuperAdminiName = "超级管理员";

        /// <summary>
        /// 无前缀的模式匹配字符串
        /// </summary>
        public const string NoPrefix = "NoPrefix";
    }
}
