/*
 * Plain data holder for one group_rule row, linking a group_power id to a menu code and an
 * operation key. It declares no identity field, and each property only reads or writes its backing
 * field.
 */
using QuareNor.Cms.Custom;
namespace QuareNor.Cms.Model
{
	// 表:group_rule
	/// <summary>
    /// GroupRuleInfo
	/// </summary>
	[Table("group_rule")]
	public class GroupRuleInfo
	{
		public GroupRuleInfo(){}
		#region Model

		private int _group_power_id;
		private string _code_no;
		private string _action_key;
		// 分类自动编号
		public int group_power_id
		{
			set{ _group_power_id=value;}
			get{return _group_power_id;}
		}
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
		#endregion Model

	}
}
