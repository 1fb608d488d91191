/*
 * Carries one friend link with its category ID, target address, description, link text and sort
 * order.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 友情链接
	/// </summary>
	public class FriendLinkInfo
	{
		#region Model
		private int _id;
		/// <summary>
		/// class_id refers to a link category by ID only. There is no object reference and no check
		/// that the category exists.
		/// </summary>
		private int _class_id;
		private string _target_url;
		private string _description;
		private string _text;
		private int _order;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 分类ID
		public int class_id
		{
			set{ _class_id=value;}
			get{return _class_id;}
		}
		// 链接地址
		public string target_url
		{
			set{ _target_url=value;}
			get{return _target_url;}
		}
		// 说明
		public string description
		{
			set{ _description=value;}
			get{return _description;}
		}
		// 链接文字
		public string text
		{
			set{ _text=value;}
			get{return _text;}
		}
		// 排序
		public int order
		{
			set{ _order=value;}
			get{return _order;}
		}
		#endregion Model
	}
}
