/*
 * Describes one admin group: its identifier, its name, the page codes, form IDs and model IDs it
 * is granted, a read-only switch and a menu script.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 管理组信息
	/// </summary>
	public class GroupAdminInfo
	{
		#region Model
		private int _id;
		private string _power;
		private string _name;
		/// <summary>
		/// The three grant lists are single strings. No splitting or lookup happens in this class.
		/// </summary>
		private string _code_no_list;
		private string _form_idlist;
		private string _sys_model_idlist;
		/// <summary>
		/// page_readonly defaults to false, so a new group is not read-only until it is set.
		/// </summary>
		private bool _page_readonly;
		private string _menu_json;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 管理组标识
		public string power
		{
			set{ _power=value;}
			get{return _power;}
		}
		// 管理组名称
		public string name
		{
			set{ _name=value;}
			get{return _name;}
		}
		// 授权页代码列表
		public string code_no_list
		{
			set{ _code_no_list=value;}
			get{return _code_no_list;}
		}
		// 授权表单ID列表
		public string form_idlist
		{
			set{ _form_idlist=value;}
			get{return _form_idlist;}
		}
		// 授权模型ID列表
		public string sys_model_idlist
		{
			set{ _sys_model_idlist=value;}
			get{return _sys_model_idlist;}
		}
		// 是否只读
		public bool page_readonly
		{
			set{ _page_readonly=value;}
			get{return _page_readonly;}
		}
		// 菜单脚本
		public string menu_json
		{
			set{ _menu_json=value;}
			get{return _menu_json;}
		}
		#endregion Model
	}
}
