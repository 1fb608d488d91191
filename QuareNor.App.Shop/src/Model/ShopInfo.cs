using System;

namespace QuareNor.App.Shop.Model
{
    /// <summary>
    /// 商城配置
    /// </summary>
    public class ShopInfo
    {

        #region Model

        /// <summary>
        /// 首页Url
        /// </summary>
        public string index_file;

        /// <summary>
        /// 开放商城模型栏目
        /// </summary>
        public int index_channel_id;

        /// <summary>
        /// 商城模型id
        /// </summary>
        public int sys_model_id;

        /// <summary>
        /// 抬头
        /// </summary>
        public string order_title;

        /// <summary>
        /// 新品数量
        /// </summary>
        public int wel_size = 0;

        /// <summary>
        /// 商品分页数量
        /// </summary>
        public int index_size = 0;

        /// <summary>
        /// 退款过期天数
        /// </summary>
        public int refund_expired_days = 0;

        /// <summary>
        /// 商品提醒邮件模板id
        /// </summary>
        public int goods_email_tmp_id = 0;

        /// <summary>
        /// 优惠券满足金额
        /// </summary>
        public double coupon_mast_money = 0;

        /// <summary>
        /// 优惠券减免金额
        /// </summary>
        public double coupon_money = 0;

        /// <summary>
        /// 优惠券开始日期
        /// </summary>
        public DateTime coupon_start_time = DateTime.MinValue;

        /// <summary>
        /// 优惠券结束日期
        /// </summary>
        public DateTime coupon_end_time = DateTime.MaxValue;

        /// <summary>
        /// 赠送优惠券所需积分
        /// </summary>
        public int coupon_mast_integral = 0;

        /// <summary>
        /// 积分类型
        /// </summary>
        public int integral_type = 0;

        /// <summary>
        /// 商品价格显示方式（1为仅登录会员显示，其他为全部显示）
        /// </summary>
        public int goods_price_show_type = 0;

        /// <summary>
        /// 客服显示类型(0为指定客服，1为会员自己所属客服)
        /// </summary>
        public int kefu_show_type = 0;

        /// <summary>
        /// 商城状态(0关闭，1正常)
        /// </summary>
        public int state = 0;
        #endregion Model

    }
}
