using System;

namespace QuareNor.App.UCenter.Model
{
	/// <summary>
	/// 包含了用户组信息的实体类
	/// </summary>
	[Serializable]
	public class UGradeInfo
	{
		private int _id;		//等级ID（主键、自动编号）
		/// <summary>
		/// DAL.UGrade.Add only accepts values 0 to 9. The grade value, not id, is the key of the
		/// in-memory name cache.
		/// </summary>
		private int _grade;	//等级
		private string _grade_name;		//等级名称
		
		/// <summary>
		/// 等级ID（主键、自动编号）
		/// </summary>
		public int id
		{
			get{ return _id;}
			set{_id=value;}
		}
		
		/// <summary>
		/// 等级
		/// </summary>
		public int grade
		{
			get{ return _grade;}
			set{_grade=value;}
		}
		
		/// <summary>
		/// 等级名称
		/// </summary>
		public string grade_name
		{
			get{ return _grade_name;}
			set{_grade_name=value;}
		}

	}
}
