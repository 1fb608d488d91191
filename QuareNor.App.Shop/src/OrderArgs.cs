namespace QuareNor.App.Shop
{
    /// <summary>
    /// 订单参数
    /// </summary>
    public struct OrderArgs
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderno;

        /// <summary>
        /// 充值金额
        /// </summary>
        public double ordermoney;
    }
}
