/*
 * Describes one page template tied to a channel as plain get/set properties: its type, on/off
 * flag, template file, where and under what name its output is generated, whether it enters the
 * site map, and its sort order.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 模板信息
	/// </summary>
	public class TempletInfo
	{
		#region Model
		private int _id;
		private int _channel_id;
		private int _type;
		private bool _enable;
		private string _description;
		/// <summary>
		/// Mirrors FileBuilder.FilePath, which may contain {tmp:templetdir} for the current
		/// template directory.
		/// </summary>
		private string _file_path;
		/// <summary>
		/// FileBuilder joins the generation path, file name and extension with no separator, so
		/// /news/ + index + .html gives /news/index.html. The path therefore needs its trailing
		/// slash.
		/// </summary>
		private string _file_create_path;
		private string _file_name;
		private string _file_ext_name;
		private bool _has_site_map;
		private int _order;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 栏目ID
		public int channel_id
		{
			set{ _channel_id=value;}
			get{return _channel_id;}
		}
		// 模板类型
		public int type
		{
			set{ _type=value;}
			get{return _type;}
		}
		// 是否启用
		public bool enable
		{
			set{ _enable=value;}
			get{return _enable;}
		}
		// 说明
		public string description
		{
			set{ _description=value;}
			get{return _description;}
		}
		// 模板文件路径
		public string file_path
		{
			set{ _file_path=value;}
			get{return _file_path;}
		}
		// 生成路径
		public string file_create_path
		{
			set{ _file_create_path=value;}
			get{return _file_create_path;}
		}
		// 生成文件名
		public string file_name
		{
			set{ _file_name=value;}
			get{return _file_name;}
		}
		// 生成文件扩展名
		public string file_ext_name
		{
			set{ _file_ext_name=value;}
			get{return _file_ext_name;}
		}
		// 是否生成站点地图
		public bool has_site_map
		{
			set{ _has_site_map=value;}
			get{return _has_site_map;}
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
