using System;

namespace QuareNor.App.Payment.Model
{
    /// <summary>
    /// 充值记录
    /// </summary>
    public class InchargeInfo
    {
        public int id;
        public int admin_id;
        /// <summary>
        /// 充值单号(即支付网关的商户订单号)
        /// </summary>
        public string no;
        public int user_id;
        public int type;
        public int payonline_id;
        public double money;
        /// <summary>
        /// 状态：0未到账 1已到账
        /// </summary>
        public int state;
        public DateTime create_time;
    }
}
