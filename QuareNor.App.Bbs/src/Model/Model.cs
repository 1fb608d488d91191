/*
 * Plain data holders for the forum. BbsInfo carries forum-wide settings as public fields; the
 * thread page reads state, reply_pagesize and index_file from it. SectionInfo is a serializable
 * section record whose private fields are exposed through get/set properties. The section business
 * layer maps its grade and description fields to and from the CMS section model.
 */
using System;

namespace QuareNor.App.Bbs.Model
{
    /// <summary>
    /// 论坛配置
    /// </summary>
    public class BbsInfo
    {
        /// <summary>
        /// 发帖增加积分
        /// </summary>
        public int user_add_topic_integral = 0;
        /// <summary>
        /// 回复增加积分
        /// </summary>
        public int user_add_reply_integral = 0;
        /// <summary>
        /// 删除主题贴扣除积分
        /// </summary>
        public int user_del_topic_integral = 0;
        /// <summary>
        /// 删除回复扣除积分
        /// </summary>
        public int user_del_reply_integral = 0;
        /// <summary>
        /// 每天最高发帖数，-1为无限
        /// </summary>
        public int user_today_count;
        /// <summary>
        /// 每页帖子数 范围(5-30)
        /// </summary>
        public int topic_pagesize;
        /// <summary>
        /// 每页回复数 范围(10-30)
        /// </summary>
        public int reply_pagesize;
        /// <summary>
        /// 验证码样式(1:图形(签到比较合适),2:数学方式,3:默认,其他:左侧滑块)
        /// </summary>
        public int verify_imager;
        /// <summary>
        /// 论坛开启状态(1:开放,0:关闭)
        /// </summary>
        public int state;
        /// <summary>
        /// 论坛首页页面文件名
        /// </summary>
        public string index_file;
        /// <summary>
        /// 编辑器样式(1,2)
        /// </summary>
        public int reply_style = 0;
    }
	/// <summary>
	/// 实体类Section 。(属性说明自动提取数据库字段的描述信息)
	/// 论坛版块表
	/// </summary>
	[Serializable]
	public class SectionInfo{
		
        #region Model

		/// <summary>
		/// Stays 0 for a section built by the legacy Add, since CopyTo does not copy id.
		/// </summary>
		private int _id;
		private string _title;
		private string _keywords;
		private string _description;
		/// <summary>
		/// 0 marks a top-level section; GetBindList gives such rows level 1 and every other row
		/// level 2.
		/// </summary>
		private int _parent_id= 0;
		/// <summary>
		/// Comma-separated text; the thread page splits it on commas and formats each name into a
		/// link template.
		/// </summary>
		private string _user_names;
		/// <summary>
		/// The last-topic fields are not part of the legacy CMS mapping, so a legacy Update keeps
		/// their stored values.
		/// </summary>
		private int _last_topic_id;
		private string _last_topic_title;
		private string _last_topic_user;
		/// <summary>
		/// Left unset, this is DateTime.MinValue, the default for the struct.
		/// </summary>
		private DateTime _last_topic_time;
		/// <summary>
		/// The four grade thresholds default to 0 and are mapped in both directions with the CMS
		/// model.
		/// </summary>
		private int _user_look_grade= 0;
		private int _user_add_grade= 0;
		private int _user_upt_grade= 0;
		private int _user_del_grade= 0;
		/// <summary>
		/// Stored as ints; msg_locked and image_locked are not in the legacy mapping.
		/// </summary>
		private int _msg_locked;
		private int _image_locked;
        /// <summary>
        /// Defaults to 0 and is not set by the legacy mapping.
        /// </summary>
        private int _order = 0;
        /// <summary>
        /// 唯一ID
        /// </summary>
        public int id
        {
            set { _id = value; }
            get { return _id; }
        }
        /// <summary>
        /// 版块名称
        /// </summary>
        public string title
        {
            set { _title = value; }
            get { return _title; }
        }
        /// <summary>
        /// 版块关键词
        /// </summary>
        public string keywords
        {
            set { _keywords = value; }
            get { return _keywords; }
        }
        /// <summary>
        /// 版块描述
        /// </summary>
        public string description
        {
            set { _description = value; }
            get { return _description; }
        }
        /// <summary>
        /// 父ID
        /// </summary>
        public int parent_id
        {
            set { _parent_id = value; }
            get { return _parent_id; }
        }
        /// <summary>
        /// 斑竹用户名
        /// </summary>
        public string user_names
        {
            set { _user_names = value; }
            get { return _user_names; }
        }
        /// <summary>
        /// 最后发帖编号
        /// </summary>
        public int last_topic_id
        {
            set { _last_topic_id = value; }
            get { return _last_topic_id; }
        }
        /// <summary>
        /// 最后发帖题目
        /// </summary>
        public string last_topic_title
        {
            set { _last_topic_title = value; }
            get { return _last_topic_title; }
        }
        /// <summary>
        /// 最后发帖用户
        /// </summary>
        public string last_topic_user
        {
            set { _last_topic_user = value; }
            get { return _last_topic_user; }
        }
        /// <summary>
        /// 最后发帖时间
        /// </summary>
        public DateTime last_topic_time
        {
            set { _last_topic_time = value; }
            get { return _last_topic_time; }
        }
        /// <summary>
        /// 用户需要积分 查看内容
        /// </summary>
        public int user_look_grade
        {
            set { _user_look_grade = value; }
            get { return _user_look_grade; }
        }
        /// <summary>
        /// 用户需要积分 发帖内容
        /// </summary>
        public int user_add_grade
        {
            set { _user_add_grade = value; }
            get { return _user_add_grade; }
        }
        /// <summary>
        /// 用户需要积分 修改内容
        /// </summary>
        public int user_upt_grade
        {
            set { _user_upt_grade = value; }
            get { return _user_upt_grade; }
        }
        /// <summary>
        /// 用户需要积分 删除内容
        /// </summary>
        public int user_del_grade
        {
            set { _user_del_grade = value; }
            get { return _user_del_grade; }
        }
        /// <summary>
        /// 支持文字贴
        /// </summary>
        public int msg_locked
        {
            set { _msg_locked = value; }
            get { return _msg_locked; }
        }
        /// <summary>
        /// 支持图片贴	
        /// </summary>
        public int image_locked
        {
            set { _image_locked = value; }
            get { return _image_locked; }
        }
        /// <summary>
        /// 排序号	
        /// </summary>
        public int order
        {
            set { _order = value; }
            get { return _order; }
        }
        #endregion Model

	}
}
