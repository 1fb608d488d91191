namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 前端参数key
    /// </summary>
    public class Key_Flags
    {
        /// <summary>
        /// 系统模型Id
        /// </summary>
        public const string SysModelId = "gid";

        /// <summary>
        /// 栏目Id
        /// </summary>
        public const string ChannelId = "cid";

        /// <summary>
        /// 表单栏目Id
        /// </summary>
        public const string FormId = "fid";

        /// <summary>
        /// 信息提示
        /// </summary>
        public const string GotoMessager = "msg";

        /// <summary>
        /// 管理员Session变量
        /// </summary>
        public const string SessionAdminer = "QuareNor_Adminer";

        /// <summary>
        /// 用户Session变量
        /// </summary>
        public const string SessionUser = "QuareNor_User";

        /// <summary>
        /// 验证码Session变量
        /// </summary>
        public const string SessionCode = "QuareNor_Code";

        /// <summary>
        /// Session key used with Model_Authorize.
        /// </summary>
        public const string SessionOauth = "QuareNor_Oauth";

        /// <summary>
        /// 用户保存浏览器Cookie变量
        /// </summary>
        public const string CookieUserCode = "QuareNor_UserCode";
        /// <summary>
        /// 购物车
        /// </summary>
        public const string CookieUserCart = "QuareNor_UserCart";
        /// <summary>
        /// 栏目ID的编号 二级域名方式 因为要跟入口文件分离 所以必须放置前台文件夹
        /// </summary>
        public const string CookieChannelId = "QuareNor_ChannelId";

        /// <summary>
        /// 关闭网站时Id
        /// </summary>
        public const string SiteClose = "SiteClose";

        /// <summary>
        /// 开启网站时Id
        /// </summary>
        public const string SiteOpen = "SiteOpen";
    }
}
