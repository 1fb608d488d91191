/*
 * Holds one ad category as a mutable id and name pair, each kept in its own private backing field.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 广告分类
	/// </summary>
	public class AdClassInfo
	{
		#region Model
		private int _id;
		private string _name;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 分类名称
		public string name
		{
			set{ _name=value;}
			get{return _name;}
		}
		#endregion Model
	}
}
