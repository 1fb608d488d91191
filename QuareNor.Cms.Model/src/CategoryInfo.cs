/*
 * Describes one node in a category tree. parent_id links to the parent, no_list holds the path of
 * numbers, no_list_len holds the depth and has_sub flags children. Every value is stored as given,
 * so the caller must keep them consistent.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 分类信息
	/// </summary>
	public class CategoryInfo
	{
		#region Model
		private int _id;
		private string _no;
		private string _name;
		private string _no_list;
		private int _parent_id;
		private int _no_list_len;
		private bool _has_sub;
		private int _order;
		private string _h_value;
		/// <summary>
		/// is_h_value and h_value are independent. h_value keeps its content even when is_h_value
		/// is false.
		/// </summary>
		private bool _is_h_value;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 编号
		public string no
		{
			set{ _no=value;}
			get{return _no;}
		}
		// 名称
		public string name
		{
			set{ _name=value;}
			get{return _name;}
		}
		// 编号路径
		public string no_list
		{
			set{ _no_list=value;}
			get{return _no_list;}
		}
		// 父级ID
		public int parent_id
		{
			set{ _parent_id=value;}
			get{return _parent_id;}
		}
		// 深度
		public int no_list_len
		{
			set{ _no_list_len=value;}
			get{return _no_list_len;}
		}
		// 是否有子分类
		public bool has_sub
		{
			set{ _has_sub=value;}
			get{return _has_sub;}
		}
		// 排序
		public int order
		{
			set{ _order=value;}
			get{return _order;}
		}
		// 附加值
		public string h_value
		{
			set{ _h_value=value;}
			get{return _h_value;}
		}
		// 是否使用附加值
		public bool is_h_value
		{
			set{ _is_h_value=value;}
			get{return _is_h_value;}
		}
		#endregion Model
	}
}
