/*
 * Describes one search condition offered for a model. It holds the column, the input type and the
 * comparison symbol (each with a display text), a default value and an optional bound category.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 模型搜索字段信息
	/// </summary>
	public class FieldSearchInfo
	{
		#region Model
		private int _id;
		private int _sys_model_id;
		private string _column;
		/// <summary>
		/// As with the model field definition, column_index is stored as given and not derived from
		/// sys_model_id and column.
		/// </summary>
		private string _column_index;
		private string _title;
		private string _type;
		private string _type_text;
		/// <summary>
		/// symbol and symbol_text are independent strings. Nothing links the operator to its label,
		/// so both must be set together.
		/// </summary>
		private string _symbol;
		private string _symbol_text;
		private string _default_value;
		private string _category_no_list;
		private bool _is_sub_category;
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
		// 名称
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 类型
		public string type
		{
			set{ _type=value;}
			get{return _type;}
		}
		// 类型文字
		public string type_text
		{
			set{ _type_text=value;}
			get{return _type_text;}
		}
		// 运算符
		public string symbol
		{
			set{ _symbol=value;}
			get{return _symbol;}
		}
		// 运算符文字
		public string symbol_text
		{
			set{ _symbol_text=value;}
			get{return _symbol_text;}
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
		#endregion Model
	}
}
