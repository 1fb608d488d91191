/*
 * Holds one forum section record: its identity, the model and channel it belongs to, a
 * comma-separated moderator list, a summary of its latest topic, a parent link and four permission
 * grades. Each property only reads or writes its private field, with no checks. In SetBbs an
 * instance is either filled from the form and handed to Section.Add or Section.Update, or loaded
 * through GetSectionInfo to prefill that form.
 */
using System;
using System.Xml.Serialization;


namespace QuareNor.Cms.Model
{
    /// <summary>
    /// SectionInfo
    /// </summary>
    [Serializable]
    public class SectionInfo
    {
        private int _id;
        private string _no;
        private string _description;
        private int _sys_model_id;
        private int _channel_id;
        /// <summary>
        /// One comma-separated string rather than a list; SetBbs stores the trimmed text box value
        /// as typed, so any splitting or validation happens in the code that reads it.
        /// </summary>
        private string _user_names;
        private int _last_topic_id;
        private string _last_topic_title;
        private string _last_topic_user;
        /// <summary>
        /// Defaults to DateTime.MinValue; SetBbs stamps DateTime.Now when it adds a section and
        /// keeps the stored value on edit.
        /// </summary>
        private DateTime _last_topic_time;
        /// <summary>
        /// 0 by default, and SetBbs never sets it, so sections created there go to Section.Add with
        /// parent_id 0.
        /// </summary>
        private int _parent_id;
        private string _title;
        /// <summary>
        /// The four grade fields start at -1 rather than 0, the only non-zero initial values in
        /// this class; SetBbs overwrites all four from its form in both modes, so -1 remains only
        /// on instances filled elsewhere.
        /// </summary>
        private int _user_look_grade = -1;
        private int _user_add_grade = -1;
        private int _user_upt_grade = -1;
        private int _user_del_grade = -1;

        public SectionInfo()
        {
        }
        /// <summary>
        /// 自增
        /// </summary>
        public int id
        {
            set { _id = value; }
            get { return _id; }
        }
        /// <summary>
        /// 编号
        /// </summary>
        public string no
        {
            set { _no = value; }
            get { return _no; }
        }
        /// <summary>
        /// 介绍
        /// </summary>
        public string description
        {
            set { _description = value; }
            get { return _description; }
        }
        /// <summary>
        ///  系统模型Id
        /// </summary>
        public int sys_model_id
        {
            set { _sys_model_id = value; }
            get { return _sys_model_id; }
        }
        /// <summary>
        /// 栏目Id
        /// </summary>
        public int channel_id
        {
            set { _channel_id = value; }
            get { return _channel_id; }
        }
        /// <summary>
        /// 版主用户名称(逗号分开)
        /// </summary>
        public string user_names
        {
            set { _user_names = value; }
            get { return _user_names; }
        }
        /// <summary>
        /// 最近帖子Id
        /// </summary>
        public int last_topic_id
        {
            set { _last_topic_id = value; }
            get { return _last_topic_id; }
        }
        /// <summary>
        /// 最近帖子标题
        /// </summary>
        public string last_topic_title
        {
            set { _last_topic_title = value; }
            get { return _last_topic_title; }
        }
        /// <summary>
        /// 最近发帖人
        /// </summary>
        public string last_topic_user
        {
            set { _last_topic_user = value; }
            get { return _last_topic_user; }
        }
        /// <summary>
        /// 最近帖子发布时间
        /// </summary>
        public DateTime last_topic_time
        {
            set { _last_topic_time = value; }
            get { return _last_topic_time; }
        }
        /// <summary>
        /// 父级栏目Id
        /// </summary>
        public int parent_id
        {
            set { _parent_id = value; }
            get { return _parent_id; }
        }
        /// <summary>
        /// 栏目名称
        /// </summary>
        public string title
        {
            set { _title = value; }
            get { return _title; }
        }
        /// <summary>
        /// 能看某个版块的主题，且有权限查看内容
        /// </summary>
        public int user_look_grade
        {
            // These four properties list the getter before the setter, unlike the rest; the order
            // has no effect on behaviour.
            get { return _user_look_grade; }
            set { _user_look_grade = value; }
        }
        /// <summary>
        /// 发主题权限
        /// </summary>
        public int user_add_grade
        {
            get { return _user_add_grade; }
            set { _user_add_grade = value; }
        }
        /// <summary>
        /// 修改主题权限
        /// </summary>
        public int user_upt_grade
        {
            get { return _user_upt_grade; }
            set { _user_upt_grade = value; }
        }
        /// <summary>
        /// 删除主题权限
        /// </summary>
        public int user_del_grade
        {
            get { return _user_del_grade; }
            set { _user_del_grade = value; }
        }
    }
}
