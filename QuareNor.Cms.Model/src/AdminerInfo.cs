/*
 * Carries one administrator account as a serializable property bag with plain accessors. The Table
 * and Field attributes from QuareNor.Cms.Custom tag the class and some of its properties as
 * metadata, but nothing in this class reads them.
 */
using System;
using QuareNor.Cms.Custom;
namespace QuareNor.Cms.Model
{
	/// <summary>
	/// 管理员信息
	/// </summary>
	[Serializable]
	[Table("adminer")]
	public class AdminerInfo
	{
		#region Model
		private int _id;
		private string _no;
		private string _username;
		/// <summary>
		/// password stores whatever string is assigned. No hashing happens in this class, so any
		/// MD5 step must happen before the value is set.
		/// </summary>
		private string _password;
		private string _power;
		private int _group_power_id;
		/// <summary>
		/// isavailable is an int rather than a bool, so values other than 0 and 1 are stored
		/// unchanged.
		/// </summary>
		private int _isavailable;
		private string _nickname;
		private int _money;
		private string _qq;
		private string _email;
		private int _age;
		private int _sex;
		private string _pic;
		private DateTime _logintime;
		/// <summary>
		/// Because the class is [Serializable], every private field is part of the serialized
		/// state. This includes islock and ipcode, which carry their own Field attribute.
		/// </summary>
		private bool _islock;
		private string _ipcode;
		/// <summary>
		/// sys_model_id is a bare ID with no reference or existence check, and it is 0 until set.
		/// </summary>
		private int _sys_model_id;
		// 自动编号
		[Field(IsIdentity = true)]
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
		// 登陆用户名
		public string username
		{
			set{ _username=value;}
			get{return _username;}
		}
		// 密码(MD5)
		public string password
		{
			set{ _password=value;}
			get{return _password;}
		}
		// 管理组标识
		public string power
		{
			set{ _power=value;}
			get{return _power;}
		}
		// 权限组ID
		public int group_power_id
		{
			set{ _group_power_id=value;}
			get{return _group_power_id;}
		}
		// 是否可用(0禁用)
		public int isavailable
		{
			set{ _isavailable=value;}
			get{return _isavailable;}
		}
		// 昵称
		public string nickname
		{
			set{ _nickname=value;}
			get{return _nickname;}
		}
		// 金额
		public int money
		{
			set{ _money=value;}
			get{return _money;}
		}
		// QQ
		public string qq
		{
			set{ _qq=value;}
			get{return _qq;}
		}
		// 邮箱
		public string email
		{
			set{ _email=value;}
			get{return _email;}
		}
		// 年龄
		public int age
		{
			set{ _age=value;}
			get{return _age;}
		}
		// 性别
		public int sex
		{
			set{ _sex=value;}
			get{return _sex;}
		}
		// 头像
		public string pic
		{
			set{ _pic=value;}
			get{return _pic;}
		}
		// 登陆时间
		public DateTime logintime
		{
			set{ _logintime=value;}
			get{return _logintime;}
		}
		// 是否锁定
		[Field(IsDbUndefined = true)]
		public bool islock
		{
			set{ _islock=value;}
			get{return _islock;}
		}
		// 登陆IP
		[Field(IsDbUndefined = true)]
		public string ipcode
		{
			set{ _ipcode=value;}
			get{return _ipcode;}
		}
		// 当前模型ID
		public int sys_model_id
		{
			set{ _sys_model_id=value;}
			get{return _sys_model_id;}
		}
		#endregion Model
	}
}
