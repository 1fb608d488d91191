namespace QuareNor.App.Shop
{
    /// <summary>
    /// 商城公共常量
    /// </summary>
    public class PubConst
    {
        /// <summary>
        /// 会员可见
        /// </summary>
        public const string UserShow = "会员可见";
    }
}
