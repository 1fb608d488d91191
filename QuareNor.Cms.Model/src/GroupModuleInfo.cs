/*
 * Plain data holder for one group_module row, describing a menu module placed in a tree. parent_id
 * links to another row, depth gives the menu level, and ordernum and orderlist carry the ordering.
 * Flags such as is_page, is_hidden and is_oftenused are stored as ints, not booleans. Only id is
 * marked as the identity column, and no property checks or derives a value.
 */
using QuareNor.Cms.Custom;
namespace QuareNor.Cms.Model
{
	// 表:group_module
	/// <summary>
    /// GroupModuleInfo
	/// </summary>
	[Table("group_module")]
	public class GroupModuleInfo
	{
		public GroupModuleInfo(){}
		#region Model

		private int _id;
		/// <summary>
		/// Stays 0 until assigned, since the constructor sets no fields.
		/// </summary>
		private int _parent_id;
		private int _ordernum;
		private string _orderlist;
		private int _depth;
		private string _module_name;
		private string _module_description;
		private string _img_name;
		/// <summary>
		/// The int flags likewise start at 0 until set.
		/// </summary>
		private int _is_page;
		private int _is_hidden;
		private int _is_oftenused;
		private string _code_no;
		private string _page_path;
		private string _right_menukey;
		// 自动编号
        [Field(IsIdentity = true)]
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// ID父级分类
		public int parent_id
		{
			set{ _parent_id=value;}
			get{return _parent_id;}
		}
		// 排序数字
		public int ordernum
		{
			set{ _ordernum=value;}
			get{return _ordernum;}
		}
		// 当父类排序字符
		public string orderlist
		{
			set{ _orderlist=value;}
			get{return _orderlist;}
		}
		// 深度(几级菜单)
		public int depth
		{
			set{ _depth=value;}
			get{return _depth;}
		}
		// 模块名称
		public string module_name
		{
			set{ _module_name=value;}
			get{return _module_name;}
		}
		// 模块说明
		public string module_description
		{
			set{ _module_description=value;}
			get{return _module_description;}
		}
		/// <summary>
		/// Has no comment of its own; like the rest, it stores exactly the string it is given.
		/// </summary>
		public string img_name
		{
			set{ _img_name=value;}
			get{return _img_name;}
		}
		// 是菜单项
		public int is_page
		{
			set{ _is_page=value;}
			get{return _is_page;}
		}
		// 不显示项
		public int is_hidden
		{
			set{ _is_hidden=value;}
			get{return _is_hidden;}
		}
		// 1只显示在常用菜单上
		public int is_oftenused
		{
			set{ _is_oftenused=value;}
			get{return _is_oftenused;}
		}
		// 菜单编码
		public string code_no
		{
			set{ _code_no=value;}
			get{return _code_no;}
		}
		// 路径
		public string page_path
		{
			set{ _page_path=value;}
			get{return _page_path;}
		}
		// 右部菜单Key
		public string right_menukey
		{
			set{ _right_menukey=value;}
			get{return _right_menukey;}
		}
		#endregion Model

	}
}
