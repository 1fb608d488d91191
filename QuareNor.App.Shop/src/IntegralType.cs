namespace QuareNor.App.Shop
{
    /// <summary>
    /// 积分类型
    /// </summary>
    public class IntegralType
    {
        /// <summary>
        /// 按金额
        /// </summary>
        public const int ByMoney = 0;

        /// <summary>
        /// 自定义
        /// </summary>
        public const int Custom = 1;
    }
}
