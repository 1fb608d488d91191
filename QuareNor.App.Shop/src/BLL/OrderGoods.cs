/*
 * Business-layer wrapper for order line items that passes each call straight to the data-access
 * OrderGoods class. Add and the two deletes use a data-access object held by each BLL instance.
 * Listing and single-item lookups are static and call the data layer without one, with one
 * overload looking up by numeric id and one by a string number.
 */
using System.Data;
using QuareNor.App.Shop.DAL;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.BLL{
	/// <summary>
	/// 订单子表(物品表)
	/// </summary>
	public class OrderGoods
	{
		/// <summary>
		/// Unlike BLL.Delivery, this object belongs to each instance and is created with every new
		/// OrderGoods.
		/// </summary>
		private readonly QuareNor.App.Shop.DAL.OrderGoods dal=new QuareNor.App.Shop.DAL.OrderGoods();
		public OrderGoods()
		{}
		#region  BasicMethod

		/// <summary>
		///增加一条数据
		/// </summary>
		public bool Add(QuareNor.App.Shop.Model.OrderGoodsInfo model)
		{
			return dal.Add(model);
		}

		/// <summary>
		///删除一条数据
		/// </summary>
		public bool Delete(int id)
		{
			
			return dal.Delete(id);
		}
		/// <summary>
		/// 根据用户ID删除记录
		/// </summary>
		public bool DeleteByUserId(int userId)
		{	
			return dal.DeleteByUserId(userId);
		}
		#endregion  BasicMethod

		#region  ExtensionMethod
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static DataTable GetList(string colNames,string andWhere)
		{
			return DAL.OrderGoods.GetList(colNames,andWhere);
		}
		/// <summary>
		/// 获得产品列表
		/// </summary>
		public static DataTable GetMGList(string andWhereOrderBy)
		{
			return DAL.OrderGoods.GetMGList(andWhereOrderBy);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static QuareNor.App.Shop.Model.OrderGoodsInfo GetOrderGoodsInfo(int id)
		{
			return DAL.OrderGoods.GetOrderGoodsInfo(id);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static QuareNor.App.Shop.Model.OrderGoodsInfo GetOrderGoodsInfo(string no)
		{
			return DAL.OrderGoods.GetOrderGoodsInfo(no);
		}
		#endregion  ExtensionMethod
	}
}
