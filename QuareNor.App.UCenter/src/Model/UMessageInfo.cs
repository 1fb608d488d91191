using System;
namespace QuareNor.App.UCenter.Model
{
	/// <summary>
	/// 消息实体
	/// </summary>
	public class UMessageInfo
	{
		/// <summary>
		/// ID（主键）
		/// </summary>
		public int id;
		/// <summary>
		/// 管理者id
		/// </summary>
		public int admin_id;
		/// <summary>
		/// 用户ID
		/// </summary>
		public int user_id;
		/// <summary>
		/// 消息内容
		/// </summary>
		public string info;
		/// <summary>
		/// 备注说明
		/// </summary>
		public string remark;
		/// <summary>
		/// 发送时间
		/// </summary>
		public DateTime create_time;
		/// <summary>
		/// 已被阅读
		/// </summary>
		public int looked;
		/// <summary>
		/// 消息类型
		/// </summary>
		public int type;
	}
}
