using System;

namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 数据实体层：IP管理容器
	/// </summary>
	[Serializable]
	public class IpPartInfo
	{
		private int _id;
		/// <summary>
		/// ID标识符
		/// </summary>
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}

		private string _ip_start_str;
		/// <summary>
		/// 开始IP字符串
		/// </summary>
		public string ip_start_str
		{
			set{ _ip_start_str=value;}
			get{return _ip_start_str;}
		}

		private string _ip_end_str;
		/// <summary>
		/// 结束IP字符串
		/// </summary>
		public string ip_end_str
		{
			set{ _ip_end_str=value;}
			get{return _ip_end_str;}
		}

		/// <summary>
		/// The numeric bounds are kept apart from the string forms. Nothing in this class keeps
		/// ip_start and ip_start_str in step.
		/// </summary>
		private double _ip_start;
		/// <summary>
		/// 开始IP
		/// </summary>
		public double ip_start
		{
			set{ _ip_start=value;}
			get{return _ip_start;}
		}

		/// <summary>
		/// Stored as double, so it can hold the full unsigned 32-bit range, which int cannot.
		/// </summary>
		private double _ip_end;
		/// <summary>
		/// 结束IP
		/// </summary>
		public double ip_end
		{
			set{ _ip_end=value;}
			get{return _ip_end;}
		}

		private DateTime _addtime;
		/// <summary>
		/// 添加时间
		/// </summary>
		public DateTime addtime
		{
			set{ _addtime=value;}
			get{return _addtime;}
		}
		
	}
}
