/*
 * Describes a custom form bound to a database table, and also carries one record's values in a
 * private dictionary. AddField and SetField fill that dictionary with different rules for existing
 * keys. GetDictionary exposes the same instance, so callers read and change the record through it.
 */
using System.Collections.Generic;
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 自定义表单信息
	/// </summary>
	public class DataFormInfo
	{
		#region Model
		private int _id;
		private string _title;
		private string _table_name;
		private string _table_id_name;
		private string _search_fields;
		private string _search_html;
		private string _ext_nav;
		private string _back_html;
		/// <summary>
		/// operate_fields is kept as one string. This class does not split it into name:type pairs.
		/// </summary>
		private string _operate_fields;
		/// <summary>
		/// state, is_captcha and is_logined are ints rather than bools, so any integer is stored as
		/// given.
		/// </summary>
		private int _state;
		private int _is_captcha;
		private int _is_logined;
		private string _add_url;
		private string _upt_url;
		private string _del_url;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 表单名称
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 数据表名
		public string table_name
		{
			set{ _table_name=value;}
			get{return _table_name;}
		}
		// 数据表ID列名
		public string table_id_name
		{
			set{ _table_id_name=value;}
			get{return _table_id_name;}
		}
		// 搜索字段
		public string search_fields
		{
			set{ _search_fields=value;}
			get{return _search_fields;}
		}
		// 搜索HTML
		public string search_html
		{
			set{ _search_html=value;}
			get{return _search_html;}
		}
		// 扩展导航
		public string ext_nav
		{
			set{ _ext_nav=value;}
			get{return _ext_nav;}
		}
		// 后台HTML
		public string back_html
		{
			set{ _back_html=value;}
			get{return _back_html;}
		}
		// 操作字段(名:类型,...)
		public string operate_fields
		{
			set{ _operate_fields=value;}
			get{return _operate_fields;}
		}
		// 状态(0禁用)
		public int state
		{
			set{ _state=value;}
			get{return _state;}
		}
		// 是否需要验证码
		public int is_captcha
		{
			set{ _is_captcha=value;}
			get{return _is_captcha;}
		}
		// 是否需要登陆
		public int is_logined
		{
			set{ _is_logined=value;}
			get{return _is_logined;}
		}
		// 添加地址
		public string add_url
		{
			set{ _add_url=value;}
			get{return _add_url;}
		}
		// 修改地址
		public string upt_url
		{
			set{ _upt_url=value;}
			get{return _upt_url;}
		}
		// 删除地址
		public string del_url
		{
			set{ _del_url=value;}
			get{return _del_url;}
		}
		#endregion Model

		/// <summary>
		/// 记录字段值
		/// </summary>
		private Dictionary<string, object> fields = new Dictionary<string, object>();

		/// <summary>
		/// 添加记录字段值，已存在时不变
		/// </summary>
		public void AddField(string fieldName, string fieldValue)
		{
			// Checking first keeps the first value. AddField("title","a") then
			// AddField("title","b") leaves "a". Keys use the default string comparer, so case
			// matters, and a null name throws ArgumentNullException.
			if (!fields.ContainsKey(fieldName))
			{
				fields.Add(fieldName, fieldValue);
			}
		}

		/// <summary>
		/// 设置记录字段值
		/// </summary>
		public void SetField(string fieldName, string fieldValue)
		{
			// The indexer adds or overwrites, so SetField("title","b") after the calls above
			// leaves "b".
			fields[fieldName] = fieldValue;
		}

		/// <summary>
		/// 取记录字段字典
		/// </summary>
		public Dictionary<string, object> GetDictionary()
		{
			// Returns the live dictionary. Its values are typed object, although both setters
			// store only strings.
			return fields;
		}
	}
}
