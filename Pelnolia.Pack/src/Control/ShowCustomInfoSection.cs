namespace Pelnolia.Pack.Control
{
    /// <summary>
    /// Right takes the implicit value 2. Never is 0, so a default-initialized field hides the
    /// section.
    /// </summary>
    public enum ShowCustomInfoSection : byte
    {
        /// <summary>
        /// 从不出现
        ///</summary>
        Never = 0,

        /// <summary>
        /// 在分页控件的左边
        /// </summary>
        Left = 1,

        /// <summary>
        /// 在分页控件的右边
        /// </summary>
        Right
    }
}
