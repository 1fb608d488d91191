namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 密码验证类型
    /// </summary>
    public enum Type_UsersPass
    {
        /// <summary>
        /// 标准模式验证
        /// </summary>
        standard = 0,
        /// <summary>
        /// 自定义模式验证
        /// </summary>
        custom = 1
        /// <summary>
        /// 其他模式验证(相当于隔离区模式)
        /// </summary>
        ,other = 2
    }
}
