using System;

namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 用户反馈柜 
	/// </summary>
	[Serializable]
	public class FeedbackInfo
	{
		/// <summary>
		/// Serializable: the private backing fields are what gets serialized, so renaming them
		/// changes the stored form.
		/// </summary>
		private int _id;
		/// <summary>
		/// ID
		/// </summary>
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}

		private int _sys_model_id;
		/// <summary>
		/// 所属会员模型id
		/// </summary>
		public int sys_model_id
		{
			set{ _sys_model_id=value;}
			get{return _sys_model_id;}
		}

		private string _username;
		/// <summary>
		/// 发送人
		/// </summary>
		public string username
		{
			set{ _username=value;}
			get{return _username;}
		}

		private string _ip;
		/// <summary>
		/// 发送人iP
		/// </summary>
		public string ip
		{
			set{ _ip=value;}
			get{return _ip;}
		}

		/// <summary>
		/// Defaults to false, so a new feedback item starts unlocked until this is set.
		/// </summary>
		private bool _locked;
		/// <summary>
		/// 锁 true锁定 false没锁定
		/// </summary>
		public bool locked
		{
			set{ _locked=value;}
			get{return _locked;}
		}

		private string _title;
		/// <summary>
		/// 标题
		/// </summary>
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}

		private string _content;
		/// <summary>
		/// 内容
		/// </summary>
		public string content
		{
			set{ _content=value;}
			get{return _content;}
		}

		private string _reply;
		/// <summary>
		/// 回复
		/// </summary>
		public string reply
		{
			set{ _reply=value;}
			get{return _reply;}
		}

		/// <summary>
		/// Left unset, this holds DateTime.MinValue, not the current time.
		/// </summary>
		private DateTime _addtime;
		/// <summary>
		/// 发送时间
		/// </summary>
		public DateTime addtime
		{
			set{ _addtime=value;}
			get{return _addtime;}
		}

		/// <summary>
		/// Free text, kept separately from username and ip.
		/// </summary>
		private string _contacts;
		/// <summary>
		/// 联系方式
		/// </summary>
		public string contacts
		{
			set{ _contacts=value;}
			get{return _contacts;}
		}
		
	}
}
