namespace QuareNor.Pack.Editer
{
    /// <summary>
    /// 编辑器类型
    /// </summary>
    public enum EditType
    {
        /// <summary>
        /// msn
        /// </summary>
        Msn,

        /// <summary>
        /// discuz
        /// </summary>
        Discuz
    }
}
