/*
 * Serializable entity pairing a member grade name with the points value for that grade, plus a
 * numeric id; it only stores values and checks none of them.
 */
using System;

namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 会员等级
	/// </summary>
	[Serializable]
	public class UserGradeInfo
	{
		private int _id;
		public int id
		{
			set{ _id=value;}
			get{return _id;}
		}

		private int _grade;
		/// <summary>
		/// 会员等级对应的积分
		/// </summary>
		public int grade
		{
			set{ _grade=value;}
			get{return _grade;}
		}

		private string _grade_name;
		/// <summary>
		/// 会员等级名称
		/// </summary>
		public string grade_name
		{
			set{ _grade_name=value;}
			get{return _grade_name;}
		}
		
	}
}
