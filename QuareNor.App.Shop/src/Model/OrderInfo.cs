using System;

namespace QuareNor.App.Shop.Model
{

    /// <summary>
    /// 订单内容
    /// </summary>
    public class OrderInfo
    {
        /// <summary>
        /// 数据层Id
        /// </summary>
        public int id;

        /// <summary>
        /// 订单号
        /// </summary>
        public string no;

        /// <summary>
        /// 用户Id
        /// </summary>
        public int user_id;

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string realname;

        /// <summary>
        /// 联系电话
        /// </summary>
        public string tel;

        /// <summary>
        /// 手机
        /// </summary>
        public string mobile;

        /// <summary>
        /// 联系方式
        /// </summary>
        public string contact;

        /// <summary>
        /// 邮编
        /// </summary>
        public string zipcode;

        /// <summary>
        /// 收货地址
        /// </summary>
        public string address;

        /// <summary>
        /// 订单合计
        /// </summary>
        public double money;

        /// <summary>
        /// 订单实额
        /// </summary>
        public double money_real;

        /// <summary>
        /// 邮费
        /// </summary>
        public double money_fare;

        /// <summary>
        /// 优惠额
        /// </summary>
        public double money_saveon;

        /// <summary>
        /// 已从订单中扣除的余额
        /// </summary>
        public double money_exit;

        /// <summary>
        /// 快递描述
        /// </summary>
        public string fare_text;

        /// <summary>
        /// 所用积分
        /// </summary>
        public int integral;

        /// <summary>
        /// 使用的充值券卡号
        /// </summary>
        public string coupon_no;

        /// <summary>
        /// 配送方式Id
        /// </summary>
        public int delivery_id;

        /// <summary>
        /// 配送方式
        /// </summary>
        public string delivery_name;

        /// <summary>
        /// 物流单号
        /// </summary>
        public string delivery_no;

        /// <summary>
        /// 在线支付接口Id
        /// </summary>
        public int payonline_id;

        /// <summary>
        /// 订单状态
        /// </summary>
        public int state;

        /// <summary>
        /// 是否在线支付
        /// 0否 1是
        /// </summary>
        public int online;

        /// <summary>
        /// 管理员备注
        /// </summary>
        public string remark;

        /// <summary>
        /// 下单时间
        /// </summary>
        public DateTime create_time;

        /// <summary>
        /// 支付时间
        /// </summary>
        public DateTime payfor_time;

        /// <summary>
        /// 确认时间
        /// </summary>
        public DateTime confirm_time;

        /// <summary>
        /// 发货时间
        /// </summary>
        public DateTime send_time;
    }
}
