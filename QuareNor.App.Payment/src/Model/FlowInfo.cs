using System;

namespace QuareNor.App.Payment.Model
{
    /// <summary>
    /// 账户流水
    /// </summary>
    public class FlowInfo
    {
        public int id;
        public int user_id;
        /// <summary>
        /// 操作的管理员(0为会员自己或网关)
        /// </summary>
        public int admin_id;
        public string no;
        /// <summary>
        /// 方向：0支出 1收入
        /// </summary>
        public int direction;
        public double money_operate;
        public string remark;
        public DateTime create_time;
        /// <summary>
        /// 类型：0消费 1充值
        /// </summary>
        public int type;
    }
}
