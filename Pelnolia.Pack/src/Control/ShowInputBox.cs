namespace Pelnolia.Pack.Control
{
    /// <summary>
    /// The page count at which Auto shows the box is not set by this enum.
    /// </summary>
    public enum ShowInputBox : byte
    {
        /// <summary>
        /// 从不显示
        /// </summary>
        Never = 0,
        /// <summary>
        /// 自动（当页数大于一定数目时显示）
        /// </summary>
        Auto = 1,
        /// <summary>
        /// 总是显示
        /// </summary>
        Always = 2

    }
}
