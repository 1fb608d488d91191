namespace QuareNor.App.Shop
{
    /// <summary>
    /// 会话键
    /// </summary>
    public class SessionKeys
    {
        /// <summary>
        /// 订单会话名
        /// </summary>
        public const string Order = "QuareNor_Shop_Order";
    }
}
