/*
 * Holds one record of site-wide settings and counters as plain get/set properties, with no logic
 * or validation. The record holds the word filters in two forms, the newest members, the peak
 * online figures, an update counter with its time, and extra HTML for member admin. Nothing here
 * keeps the comma-separated filter string and the filter dictionary in step, so whoever fills the
 * object has to set both.
 */
using System;
using System.Collections.Generic;
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 系统信息
	/// </summary>
	public class SysInfo
	{
		#region Model
		private int _id;
		private string _str_filter;
		private Dictionary<string, bool> _str_filters;
		private string _new_users;
		/// <summary>
		/// Paired with max_online_time. The two are separate fields, so a caller recording a new
		/// peak must set both.
		/// </summary>
		private int _max_online_count;
		private DateTime _max_online_time;
		private int _updated_count;
		private DateTime _updated_time;
		private string _users_admin_html;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 过滤字符(逗号分隔)
		public string str_filter
		{
			set{ _str_filter=value;}
			get{return _str_filter;}
		}
		// 过滤字符字典(值true为正则)
		public Dictionary<string, bool> str_filters
		{
			set{ _str_filters=value;}
			get{return _str_filters;}
		}
		// 最新会员
		public string new_users
		{
			set{ _new_users=value;}
			get{return _new_users;}
		}
		// 最高在线人数
		public int max_online_count
		{
			set{ _max_online_count=value;}
			get{return _max_online_count;}
		}
		// 最高在线时间
		public DateTime max_online_time
		{
			set{ _max_online_time=value;}
			get{return _max_online_time;}
		}
		// 更新次数
		public int updated_count
		{
			set{ _updated_count=value;}
			get{return _updated_count;}
		}
		// 上次更新时间
		public DateTime updated_time
		{
			set{ _updated_time=value;}
			get{return _updated_time;}
		}
		// 会员管理扩展HTML
		public string users_admin_html
		{
			set{ _users_admin_html=value;}
			get{return _users_admin_html;}
		}
		#endregion Model
	}
}
