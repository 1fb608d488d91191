/*
 * Plain data holder for one row of the adminer_log table, carrying who acted, the action type, IP,
 * referring URL and time. The class is tagged with the table name, and id is marked as the
 * identity column. Every property only reads or writes its backing field.
 */
using System;
using QuareNor.Cms.Custom;
namespace QuareNor.Cms.Model
{
	// 表:adminer_log
	/// <summary>
    /// AdminerLogInfo
	/// </summary>
	[Table("adminer_log")]
	public class AdminerLogInfo
	{
		public AdminerLogInfo(){}
		#region Model

		private int _id;
		private string _username;
		private string _action;
		private string _ipcode;
		private string _fromurl;
		/// <summary>
		/// Stays DateTime.MinValue until assigned, because the constructor sets nothing.
		/// </summary>
		private DateTime _addtime;
		// 自动编号(流水)
        [Field(IsIdentity = true)]
		public int id
		{
			set{ _id=value;}
			get{return _id;}
            
		}
		// 登陆用户名
		public string username
		{
			set{ _username=value;}
			get{return _username;}
		}
		// 操作类型
		public string action
		{
			set{ _action=value;}
			get{return _action;}
		}
		// 操作者IP
		public string ipcode
		{
			set{ _ipcode=value;}
			get{return _ipcode;}
		}
		// 来路网址
		public string fromurl
		{
			set{ _fromurl=value;}
			get{return _fromurl;}
		}
		// 操作时间
		public DateTime addtime
		{
			set{ _addtime=value;}
			get{return _addtime;}
		}
		#endregion Model

	}
}
