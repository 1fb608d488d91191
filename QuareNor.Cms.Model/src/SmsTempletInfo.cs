/*
 * Stores one SMS template as a name, a recipient number string and the message text, with no
 * validation.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 短信模板
	/// </summary>
	public class SmsTempletInfo
	{
		#region Model
		private int _id;
		private string _tmpname;
		/// <summary>
		/// mobiles holds all the numbers in one string and is not split or checked here.
		/// </summary>
		private string _mobiles;
		private string _content;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 模板名称
		public string tmpname
		{
			set{ _tmpname=value;}
			get{return _tmpname;}
		}
		// 手机号码
		public string mobiles
		{
			set{ _mobiles=value;}
			get{return _mobiles;}
		}
		// 短信内容
		public string content
		{
			set{ _content=value;}
			get{return _content;}
		}
		#endregion Model
	}
}
