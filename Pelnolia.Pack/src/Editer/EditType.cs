namespace Pelnolia.Pack.Editer
{
    /// <summary>
    /// 编辑在线状态
    /// </summary>
    public enum EditType
    {
        /// <summary>
        /// msn
        /// </summary>
        Msn,

        /// <summary>
        /// qq
        /// </summary>
        Qq
    }
}
