/*
 * Stores one email template as a name, a subject and a body. Each is a plain property over a
 * private field with no checks.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 邮件模板
	/// </summary>
	public class EmailTempletInfo
	{
		#region Model
		private int _id;
		/// <summary>
		/// tmpname is an ordinary string, and no uniqueness is enforced here.
		/// </summary>
		private string _tmpname;
		private string _title;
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
		// 邮件标题
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 邮件内容
		public string content
		{
			set{ _content=value;}
			get{return _content;}
		}
		#endregion Model
	}
}
