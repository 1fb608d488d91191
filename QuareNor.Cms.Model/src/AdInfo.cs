/*
 * Carries one advertisement record as a plain mutable object. Each public property reads and
 * writes its own private field, with no checks, conversions or defaults beyond those of the
 * language.
 */
using System;
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 广告信息
	/// </summary>
	public class AdInfo
	{
		#region Model
		private int _id;
		private string _no;
		private int _class_id;
		/// <summary>
		/// type is stored as any integer. Nothing here limits it to the media kinds named in its
		/// comment.
		/// </summary>
		private int _type;
		private string _target_url;
		private string _description;
		private string _file_path;
		private int _width;
		private int _height;
		private string _target_html_id;
		/// <summary>
		/// If never assigned, start_time and end_time both stay DateTime.MinValue, because nothing
		/// in this class sets a default.
		/// </summary>
		private DateTime _start_time;
		private DateTime _end_time;
		private bool _disabled;
		private string _code;
		/// <summary>
		/// order is a plain int with no range check, and it is 0 until set.
		/// </summary>
		private int _order;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 编号
		public string no
		{
			set{ _no=value;}
			get{return _no;}
		}
		// 分类ID
		public int class_id
		{
			set{ _class_id=value;}
			get{return _class_id;}
		}
		// 类型(1flash,2图片)
		public int type
		{
			set{ _type=value;}
			get{return _type;}
		}
		// 链接地址
		public string target_url
		{
			set{ _target_url=value;}
			get{return _target_url;}
		}
		// 说明
		public string description
		{
			set{ _description=value;}
			get{return _description;}
		}
		// 文件路径
		public string file_path
		{
			set{ _file_path=value;}
			get{return _file_path;}
		}
		// 宽度
		public int width
		{
			set{ _width=value;}
			get{return _width;}
		}
		// 高度
		public int height
		{
			set{ _height=value;}
			get{return _height;}
		}
		// 显示位置的HTML元素ID
		public string target_html_id
		{
			set{ _target_html_id=value;}
			get{return _target_html_id;}
		}
		// 开始时间
		public DateTime start_time
		{
			set{ _start_time=value;}
			get{return _start_time;}
		}
		// 结束时间
		public DateTime end_time
		{
			set{ _end_time=value;}
			get{return _end_time;}
		}
		// 是否禁用
		public bool disabled
		{
			set{ _disabled=value;}
			get{return _disabled;}
		}
		// 广告代码
		public string code
		{
			set{ _code=value;}
			get{return _code;}
		}
		// 排序
		public int order
		{
			set{ _order=value;}
			get{return _order;}
		}
		#endregion Model
	}
}
