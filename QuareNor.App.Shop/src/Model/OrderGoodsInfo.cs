/*
 * Field-only record of one ordered item, carrying the same goods, attribute, price and money
 * fields as a cart item plus the order number it belongs to.
 */
using System;
namespace QuareNor.App.Shop.Model{
	/// <summary>
	/// 实体类OrderGoodsInfo
	/// </summary>
	public class OrderGoodsInfo
	{
		#region Model
		public int id;
		public string order_no;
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
		#endregion
	}
}
