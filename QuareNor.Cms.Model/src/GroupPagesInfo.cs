/*
 * Maps one grant code to a page name, a relative path and a group name, as plain properties over
 * private fields.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 授权页信息
	/// </summary>
	public class GroupPagesInfo
	{
		#region Model
		private int _id;
		/// <summary>
		/// code_no is a free string, and this class does not check it for uniqueness.
		/// </summary>
		private string _code_no;
		private string _page_name;
		private string _page_path;
		private string _group_name;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 授权代码
		public string code_no
		{
			set{ _code_no=value;}
			get{return _code_no;}
		}
		// 授权页名
		public string page_name
		{
			set{ _page_name=value;}
			get{return _page_name;}
		}
		// 页面相对路径
		public string page_path
		{
			set{ _page_path=value;}
			get{return _page_path;}
		}
		// 授权组名
		public string group_name
		{
			set{ _group_name=value;}
			get{return _group_name;}
		}
		#endregion Model
	}
}
