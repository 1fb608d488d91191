/*
 * Plain data holder for one group_action row, pairing a menu code with an operation key and its
 * Chinese display name. Each property only reads or writes its backing field.
 */
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Model
{
	// 表:group_action
	/// <summary>
    /// GroupActionInfo
	/// </summary>
	[Table("group_action")]
	public class GroupActionInfo
	{
		public GroupActionInfo(){}
		#region Model

		private string _code_no;
		private string _action_key;
		private string _action_name;
		// 菜单编码
		public string code_no
		{
			set{ _code_no=value;}
			get{return _code_no;}
		}
		// 操作关键字
		public string action_key
		{
			set{ _action_key=value;}
			get{return _action_key;}
		}
		// 操作中文名称
		public string action_name
		{
			set{ _action_name=value;}
			get{return _action_name;}
		}
		#endregion Model

	}
}
