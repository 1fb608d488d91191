namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 用户密码加密方式
    /// </summary>
    public enum Type_UsersPass
    {
        /// <summary>
        /// 标准异或
        /// </summary>
        standard,
        /// <summary>
        /// 用户自定义
        /// </summary>
        custom,
        /// <summary>
        /// 第三方API
        /// </summary>
        other
    }
}
