namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 当前项目使用到的添加到Session的Key;
    /// </summary>
    public class KeyFlags
    {
        /// <summary>
        /// 管理员OnLogin标识Session KEY；
        /// </summary>
        public const string SessionAdminer = "QuareNor_Adminer";

        /// <summary>
        /// 已经登录的用户
        /// </summary>
        public const string SessionUser = "QuareNor_User";

        /// <summary>
        /// 登录时的验证码
        /// </summary>
        public const string SessionCode = "QuareNor_Code";

        /// <summary>
        /// sysModelId
        /// </summary>
        public const string CookieSysModelId = "gid";

        /// <summary>
        /// 用户的登录验证
        /// </summary>
        public const string CookieUserCode = "QuareNor_UserCode";

        /// <summary>
        /// 购物车
        /// </summary>
        public const string CookieUserCart = "QuareNor_UserCart";
    }
}
