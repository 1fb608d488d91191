/*
 * Keeps an article's fixed columns in private backing fields and any extra, model-defined columns
 * in a private list of Model_Field entries matched by fieldName. Both SetExtField overloads write
 * into that list. GetExtField reads from it, and GetExtFields hands over the list itself, so all
 * three share one mutable collection per instance.
 */
using System;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 文章信息
	/// </summary>
	public class ArticleInfo
	{
		#region Model
		private int _id;
		private string _no;
		private string _title;
		private int _channel_id;
		private string _channel_no_list;
		private string _contents;
		private bool _commend;
		private bool _stick;
		private bool _publish;
		private DateTime _addtime;
		private string _templetfile;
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
		// 标题
		public string title
		{
			set{ _title=value;}
			get{return _title;}
		}
		// 栏目ID
		public int channel_id
		{
			set{ _channel_id=value;}
			get{return _channel_id;}
		}
		// 栏目编号路径
		public string channel_no_list
		{
			set{ _channel_no_list=value;}
			get{return _channel_no_list;}
		}
		// 内容
		public string contents
		{
			set{ _contents=value;}
			get{return _contents;}
		}
		// 是否推荐
		public bool commend
		{
			set{ _commend=value;}
			get{return _commend;}
		}
		// 是否置顶
		public bool stick
		{
			set{ _stick=value;}
			get{return _stick;}
		}
		// 是否发布
		public bool publish
		{
			set{ _publish=value;}
			get{return _publish;}
		}
		// 添加时间
		public DateTime addtime
		{
			set{ _addtime=value;}
			get{return _addtime;}
		}
		// 模板文件
		public string templetfile
		{
			set{ _templetfile=value;}
			get{return _templetfile;}
		}
		#endregion Model

		/// <summary>
		/// 扩展字段
		/// </summary>
		private List<Model_Field> extFields = new List<Model_Field>();

		/// <summary>
		/// 设置扩展字段，同名字段被替换
		/// </summary>
		public void SetExtField(Model_Field field)
		{
			// Removing every entry with the same fieldName before appending keeps names unique.
			// The replaced field moves to the end, so setting a, then b, then a again leaves the
			// order b, a. Names are compared with string ==, which is case-sensitive.
			extFields.RemoveAll(f => f.fieldName == field.fieldName);
			extFields.Add(field);
		}

		/// <summary>
		/// 设置扩展字段
		/// </summary>
		public void SetExtField(string fieldName, string fieldType, string fieldValue)
		{
			// This overload takes its arguments as name, type, value but passes them to the
			// Model_Field constructor as type, name, value.
			SetExtField(new Model_Field(fieldType, fieldName, fieldValue));
		}

		/// <summary>
		/// 取扩展字段，不存在时添加一个空值的字符串字段
		/// </summary>
		public Model_Field GetExtField(string fieldName)
		{
			Model_Field field = extFields.Find(f => f.fieldName == fieldName);
			// Reading a missing name adds an empty string field. GetExtField therefore changes the
			// list, and later GetExtFields results include that field.
			if (field == null)
			{
				field = new Model_Field("string", fieldName, "");
				extFields.Add(field);
			}
			return field;
		}

		/// <summary>
		/// 取全部扩展字段
		/// </summary>
		public List<Model_Field> GetExtFields()
		{
			// Returns the live list, not a copy, so any change the caller makes acts on this
			// article's fields.
			return extFields;
		}
	}
}
