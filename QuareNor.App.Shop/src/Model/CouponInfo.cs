/*
 * Plain data holder with public fields for one shp_coupon row, filled and read by DAL.Coupon; it
 * has no behavior.
 */
using System;
namespace QuareNor.App.Shop.Model{
	/// <summary>
	/// 实体类CouponInfo
	/// </summary>
	public class CouponInfo
	{
		#region Model
		public int id;
		public string no;
		public int user_id;
		public double money;
		public int state;
		public DateTime start_time;
		public DateTime end_time;
		public DateTime create_time;
		public string consume_datestring;
		#endregion
	}
}
