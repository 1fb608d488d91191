namespace QuareNor.App.UCenter
{
	/// <summary>
	/// 消息类型
	/// </summary>
	public class Type_UMessage
	{
		/// <summary>
		/// 系统消息
		/// </summary>
		public const int System = 0;

		/// <summary>
		/// 积分购买
		/// </summary>
		public const int Integral = 1;
	}
}
