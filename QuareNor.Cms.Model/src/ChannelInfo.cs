/*
 * Carries one site channel as plain properties over private fields. These cover its tree position
 * (parent_id, no_list, no_list_len, has_sub), display and generation switches, keywords and
 * description text, and single-page content. Nothing is derived or checked here, so the path,
 * depth and has_sub match the real tree only if whoever fills the object keeps them in step.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 栏目信息
	/// </summary>
	public class ChannelInfo
	{
		#region Model
		private int _id;
		private string _no;
		private string _title;
		private string _url;
		private int _parent_id;
		private string _no_list;
		private int _no_list_len;
		private bool _has_sub;
		private int _order;
		private string _tag;
		/// <summary>
		/// sys_model_id ties the channel to a model by ID only, and it is 0 when never set.
		/// </summary>
		private int _sys_model_id;
		/// <summary>
		/// The five bool switches all default to false. A fresh instance is therefore not static,
		/// not shown in front, not single-page and not compressed until they are set.
		/// </summary>
		private bool _is_create_static;
		private bool _is_front_show;
		private bool _is_single;
		private bool _is_ziphtml;
		private string _keyhtml;
		/// <summary>
		/// keylist is stored as one string. This class does not parse it into the name:value pairs
		/// its comment describes.
		/// </summary>
		private string _keylist;
		private string _keywords;
		private string _description;
		private string _content;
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
		// 栏目名称
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 链接地址
		public string url
		{
			set{ _url=value;}
			get{return _url;}
		}
		// 父级ID
		public int parent_id
		{
			set{ _parent_id=value;}
			get{return _parent_id;}
		}
		// 编号路径
		public string no_list
		{
			set{ _no_list=value;}
			get{return _no_list;}
		}
		// 深度
		public int no_list_len
		{
			set{ _no_list_len=value;}
			get{return _no_list_len;}
		}
		// 是否有子栏目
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
		// 标签
		public string tag
		{
			set{ _tag=value;}
			get{return _tag;}
		}
		// 所属模型ID
		public int sys_model_id
		{
			set{ _sys_model_id=value;}
			get{return _sys_model_id;}
		}
		// 是否生成静态
		public bool is_create_static
		{
			set{ _is_create_static=value;}
			get{return _is_create_static;}
		}
		// 是否前台显示
		public bool is_front_show
		{
			set{ _is_front_show=value;}
			get{return _is_front_show;}
		}
		// 是否单页
		public bool is_single
		{
			set{ _is_single=value;}
			get{return _is_single;}
		}
		// 是否压缩HTML
		public bool is_ziphtml
		{
			set{ _is_ziphtml=value;}
			get{return _is_ziphtml;}
		}
		// 扩展属性HTML
		public string keyhtml
		{
			set{ _keyhtml=value;}
			get{return _keyhtml;}
		}
		// 扩展属性值(名:值,...)
		public string keylist
		{
			set{ _keylist=value;}
			get{return _keylist;}
		}
		// 关键字
		public string keywords
		{
			set{ _keywords=value;}
			get{return _keywords;}
		}
		// 描述
		public string description
		{
			set{ _description=value;}
			get{return _description;}
		}
		// 单页内容
		public string content
		{
			set{ _content=value;}
			get{return _content;}
		}
		#endregion Model
	}
}
