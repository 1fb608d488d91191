/*
 * Describes one content model as a plain property bag: its name and on/off flag, article address
 * patterns, editing and search settings, the channels it covers, static-generation and
 * HTML-compression switches, and a comma-separated attribute setting. ArrBind is virtual and empty
 * here, so any work it does comes from an override.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 内容模型信息
	/// </summary>
	public class SysModelInfo
	{
		#region Model
		private int _id;
		private string _name;
		/// <summary>
		/// Stored as an int, unlike the bool switches further down. This class sets no rule on
		/// which int values count as enabled.
		/// </summary>
		private int _enable;
		private string _article_path;
		/// <summary>
		/// A format pattern whose {0} takes the article id. For example, with string.Format a
		/// pattern like /show.aspx?id={0} and id 42 gives /show.aspx?id=42.
		/// </summary>
		private string _dyn_article_path;
		private int _article_isedithtml;
		private string _article_ext_nav;
		private string _article_search_fields;
		private string _article_search_html;
		private string _channel_no_list;
		private bool _is_create_static;
		/// <summary>
		/// Same meaning as FileBuilder.IsZipFile. When true, generated HTML goes through
		/// Utils.ZipHtml before it is written.
		/// </summary>
		private bool _is_ziphtml;
		/// <summary>
		/// Raw comma-separated text. Splitting it into values is left to whoever reads it, for
		/// example an ArrBind override.
		/// </summary>
		private string _arr_str;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 模型名称
		public string name
		{
			set{ _name=value;}
			get{return _name;}
		}
		// 是否启用
		public int enable
		{
			set{ _enable=value;}
			get{return _enable;}
		}
		// 文章地址
		public string article_path
		{
			set{ _article_path=value;}
			get{return _article_path;}
		}
		// 动态文章地址({0}为文章ID)
		public string dyn_article_path
		{
			set{ _dyn_article_path=value;}
			get{return _dyn_article_path;}
		}
		// 是否编辑HTML
		public int article_isedithtml
		{
			set{ _article_isedithtml=value;}
			get{return _article_isedithtml;}
		}
		// 文章扩展导航
		public string article_ext_nav
		{
			set{ _article_ext_nav=value;}
			get{return _article_ext_nav;}
		}
		// 文章搜索字段
		public string article_search_fields
		{
			set{ _article_search_fields=value;}
			get{return _article_search_fields;}
		}
		// 文章搜索HTML
		public string article_search_html
		{
			set{ _article_search_html=value;}
			get{return _article_search_html;}
		}
		// 栏目编号列表
		public string channel_no_list
		{
			set{ _channel_no_list=value;}
			get{return _channel_no_list;}
		}
		// 是否生成静态
		public bool is_create_static
		{
			set{ _is_create_static=value;}
			get{return _is_create_static;}
		}
		// 是否压缩HTML
		public bool is_ziphtml
		{
			set{ _is_ziphtml=value;}
			get{return _is_ziphtml;}
		}
		// 属性配置(逗号分隔)
		public string arr_str
		{
			set{ _arr_str=value;}
			get{return _arr_str;}
		}
		#endregion Model

		/// <summary>
		/// 取属性配置系统数组值
		/// </summary>
		public virtual void ArrBind()
		{
		}
	}
}
