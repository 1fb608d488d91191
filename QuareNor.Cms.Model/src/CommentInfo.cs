/*
 * Carries one comment on an article as plain properties. It links the comment to its model,
 * channel and article by ID and holds the author, IP, text, lock flag, support count and floor
 * number.
 */
using System;
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 评论信息
	/// </summary>
	public class CommentInfo
	{
		#region Model
		private int _id;
		private int _sys_model_id;
		private int _channel_id;
		private int _article_id;
		private string _username;
		private string _ip;
		private string _address;
		private string _title;
		private string _content;
		private bool _locked;
		private DateTime _addtime;
		/// <summary>
		/// tip is a plain counter with no increment method, so callers assign the new total
		/// directly.
		/// </summary>
		private int _tip;
		/// <summary>
		/// _layer starts at 1 rather than 0, so a new comment counts as a numbered floor. It keeps
		/// that value until layer is set to 0, which the property comment gives as the replied
		/// value.
		/// </summary>
		private int _layer = 1;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 所属模型ID
		public int sys_model_id
		{
			set{ _sys_model_id=value;}
			get{return _sys_model_id;}
		}
		// 栏目ID
		public int channel_id
		{
			set{ _channel_id=value;}
			get{return _channel_id;}
		}
		// 文章ID
		public int article_id
		{
			set{ _article_id=value;}
			get{return _article_id;}
		}
		// 评论人
		public string username
		{
			set{ _username=value;}
			get{return _username;}
		}
		// 评论人IP
		public string ip
		{
			set{ _ip=value;}
			get{return _ip;}
		}
		// IP所在地
		public string address
		{
			set{ _address=value;}
			get{return _address;}
		}
		// 文章标题
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 内容
		public string content
		{
			set{ _content=value;}
			get{return _content;}
		}
		// 是否锁定
		public bool locked
		{
			set{ _locked=value;}
			get{return _locked;}
		}
		// 评论时间
		public DateTime addtime
		{
			set{ _addtime=value;}
			get{return _addtime;}
		}
		// 支持数
		public int tip
		{
			set{ _tip=value;}
			get{return _tip;}
		}
		// 楼层(0为已回复)
		public int layer
		{
			set{ _layer=value;}
			get{return _layer;}
		}
		#endregion Model
	}
}
