/*
 * Carries one uploaded attachment's metadata as plain properties over private fields. Paths, sizes
 * and grades are not validated.
 */
using System;
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 附件信息
	/// </summary>
	public class AttachmentInfo
	{
		#region Model
		private int _id;
		private string _title;
		private string _file_path;
		private string _file_type;
		/// <summary>
		/// file_size is an int, so it is limited to the Int32 range. This class attaches no unit to
		/// it.
		/// </summary>
		private int _file_size;
		private int _grade;
		/// <summary>
		/// addtime stays DateTime.MinValue until it is assigned.
		/// </summary>
		private DateTime _addtime;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 标题
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 文件路径
		public string file_path
		{
			set{ _file_path=value;}
			get{return _file_path;}
		}
		// 文件扩展名
		public string file_type
		{
			set{ _file_type=value;}
			get{return _file_type;}
		}
		// 文件大小
		public int file_size
		{
			set{ _file_size=value;}
			get{return _file_size;}
		}
		// 下载所需会员等级
		public int grade
		{
			set{ _grade=value;}
			get{return _grade;}
		}
		// 添加时间
		public DateTime addtime
		{
			set{ _addtime=value;}
			get{return _addtime;}
		}
		#endregion Model
	}
}
