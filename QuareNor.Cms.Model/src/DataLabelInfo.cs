/*
 * Holds one data label that is looked up by key, along with its type, title, content and a
 * width*height size string.
 */
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 数据标签
	/// </summary>
	public class DataLabelInfo
	{
		#region Model
		private int _id;
		private int _type;
		private string _title;
		private string _key;
		private string _value;
		/// <summary>
		/// depth is a single string. This class does not split it into width and height.
		/// </summary>
		private string _depth;
		// 自动编号
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}
		// 类型
		public int type
		{
			set{ _type=value;}
			get{return _type;}
		}
		// 标题
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 调用关键字
		public string key
		{
			set{ _key=value;}
			get{return _key;}
		}
		// 内容
		public string value
		{
			set{ _value=value;}
			get{return _value;}
		}
		// 尺寸(宽*高)
		public string depth
		{
			set{ _depth=value;}
			get{return _depth;}
		}
		#endregion Model
	}
}
