namespace QuareNor.App.Payment.Model
{
    /// <summary>
    /// 支付方式
    /// </summary>
    public class PayonlineInfo
    {
        /// <summary>
        /// 编号(由管理员给定，非自增)
        /// </summary>
        public int id;
        /// <summary>
        /// 标识，如alipay
        /// </summary>
        public string key;
        public string name;
        /// <summary>
        /// 收款账号
        /// </summary>
        public string account;
        /// <summary>
        /// 密钥
        /// </summary>
        public string password;
        /// <summary>
        /// 手续费
        /// </summary>
        public double fare;
        /// <summary>
        /// 手续费方式：0固定金额 1百分比
        /// </summary>
        public int type;
        public bool enable;
        public string description;
        /// <summary>
        /// 其它参数，支付宝为"payment_type,partner"
        /// </summary>
        public string arr_str;
    }
}
