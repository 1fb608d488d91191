/*
 * Data holder for one cart row, with public fields and no behaviour. The cart business class
 * passes it to the data layer and returns it from there.
 */
using System;

namespace QuareNor.App.Shop.Model
{
    /// <summary>
    /// 实体类
    /// </summary>
    public class CartItemInfo
    {
        /// <summary>
        /// 属性
        /// </summary>
        public int id;
        public int user_id;
        public int goods_id;
        public string goods_attr_info;
        public string goods_attr_json;
        public int quantity;
        public double price;
        public double price_market;
        public double price_attr;
        public double money;
        public double money_saveon;
        public int integral;
        public int state;
        public DateTime create_time;
    }
}
