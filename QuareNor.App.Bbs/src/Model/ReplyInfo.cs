/*
 * Holds one reply row as a serializable object. Get/set properties sit over private fields and
 * check nothing, and no value is loaded or saved here.
 */
using System;

namespace QuareNor.App.Bbs.Model
{
	/// <summary>
	/// 数据实体类:回复
	/// </summary>
	[Serializable]
	public class ReplyInfo
	{
		#region Private Fields========================

		/// <summary>
		/// Number fields start at 0, so an id or topic_id that was never set reads as 0.
		/// </summary>
		private int _id = 0;
		private string _no;
		private int _topic_id = 0;
		private int _user_id = 0;
		private string _ip;
		private int _locked =0;
		private string _title;
		private string _content;
		/// <summary>
		/// addtime has no initializer, so it holds DateTime.MinValue until it is set, while _no,
		/// _ip, _title and _content start as null.
		/// </summary>
		private DateTime _addtime;
		private int _tip = 0;
		private int _layer = 0;

		#endregion
		
		#region Public Properties======================

		/// <summary>
		/// id
		/// </summary>
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// no
		/// </summary>
		public string no
		{
			get { return _no; }
			set { _no = value; }
		}
		/// <summary>
		/// topic_id
		/// </summary>
		public int topic_id
		{
			get { return _topic_id; }
			set { _topic_id = value; }
		}
		/// <summary>
		/// user_id
		/// </summary>
		public int user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		/// <summary>
		/// ip
		/// </summary>
		public string ip
		{
			get { return _ip; }
			set { _ip = value; }
		}
		/// <summary>
		/// locked
		/// </summary>
		public int locked
		{
			get { return _locked; }
			set { _locked = value; }
		}
		/// <summary>
		/// title
		/// </summary>
		public string title
		{
			get { return _title; }
			set { _title = value; }
		}
		/// <summary>
		/// content
		/// </summary>
		public string content
		{
			get { return _content; }
			set { _content = value; }
		}
		/// <summary>
		/// addtime
		/// </summary>
		public DateTime addtime
		{
			get { return _addtime; }
			set { _addtime = value; }
		}
		/// <summary>
		/// tip
		/// </summary>
		public int tip
		{
			get { return _tip; }
			set { _tip = value; }
		}
        /// <summary>
        /// layer
        /// </summary>
        public int layer
        {
            get { return _layer; }
            set { _layer = value; }
        }
        #endregion
	}
}
