/*
 * Describes one column that a content model adds: its storage name and type, the form control and
 * size used to edit it, a default, an optional bound category and a display order. All members are
 * plain properties over private fields, so nothing checks that column_type or html_type hold known
 * values.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 模型字段信息
	/// </summary>
	public class FieldInfo
	{
		#region Model
		private int _id;
		private int _sys_model_id;
		private string _title;
		private string _column;
		/// <summary>
		/// column_index is stored, not computed. This class never builds it from sys_model_id and
		/// column, so whoever sets them must keep all three in step.
		/// </summary>
		private string _column_index;
		private string _column_type;
		private string _html_type;
		private string _html_depth;
		private string _default_value;
		/// <summary>
		/// category_no_list and is_sub_category are separate fields. Nothing here requires a
		/// category to be bound when is_sub_category is true.
		/// </summary>
		private string _category_no_list;
		private bool _is_sub_category;
		private int _order;
		/// <summary>
		/// length and order both default to 0 when unset.
		/// </summary>
		private int _length;
		private string _message;
		private string _list_value;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 所属模型ID
		public int sys_model_id
		{
			set{ _sys_model_id=value;}
			get{return _sys_model_id;}
		}
		// 字段名称
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 列名
		public string column
		{
			set{ _column=value;}
			get{return _column;}
		}
		// 模型ID+列名
		public string column_index
		{
			set{ _column_index=value;}
			get{return _column_index;}
		}
		// 列类型(string/integer/datetime)
		public string column_type
		{
			set{ _column_type=value;}
			get{return _column_type;}
		}
		// 表单控件类型
		public string html_type
		{
			set{ _html_type=value;}
			get{return _html_type;}
		}
		// 控件尺寸
		public string html_depth
		{
			set{ _html_depth=value;}
			get{return _html_depth;}
		}
		// 默认值
		public string default_value
		{
			set{ _default_value=value;}
			get{return _default_value;}
		}
		// 绑定分类
		public string category_no_list
		{
			set{ _category_no_list=value;}
			get{return _category_no_list;}
		}
		// 是否绑定子分类
		public bool is_sub_category
		{
			set{ _is_sub_category=value;}
			get{return _is_sub_category;}
		}
		// 排序
		public int order
		{
			set{ _order=value;}
			get{return _order;}
		}
		// 长度
		public int length
		{
			set{ _length=value;}
			get{return _length;}
		}
		// 提示信息
		public string message
		{
			set{ _message=value;}
			get{return _message;}
		}
		// 列表值
		public string list_value
		{
			set{ _list_value=value;}
			get{return _list_value;}
		}
		#endregion Model
	}
}
