namespace Pelnolia.Pack.Control
{
    /// <summary>
    /// Chooses text or image paging buttons. Byte-backed, with values 0 and 1.
    /// </summary>
    public enum PagingButtonType : byte
    {
        /// <summary>
        /// 文本
        /// </summary>
        Text = 0,

        /// <summary>
        /// 图片
        /// </summary>
        Image= 1
    }
}
