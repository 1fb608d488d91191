/*
 * Holds one forum reply as a serializable record. Every property only reads or writes its own
 * private field, with no validation, computed values or links to other objects. A new instance
 * starts with article_id and tip at 0 and layer at 1. All other fields keep their type defaults
 * until a caller sets them: strings are null, locked is false and addtime is DateTime.MinValue.
 */
using System;
using System.Xml.Serialization;


namespace QuareNor.Cms.Model
{
    /// <summary>
    /// ReplyInfo
    /// </summary>
    [Serializable]
    public class ReplyInfo
    {
        private int _id;
        private string _no;
        private int _sys_model_id;
        private int _channel_id;
        /// <summary>
        /// Explicitly 0, which is also the int default, so a reply not yet tied to an article
        /// reports article id 0.
        /// </summary>
        private int _article_id = 0;
        private string _username;
        private string _ip;
        private bool _locked;
        private string _title;
        private string _content;
        /// <summary>
        /// Left uninitialised, so it reads DateTime.MinValue until set; any code that sorts or
        /// shows replies by time needs it set first.
        /// </summary>
        private DateTime _addtime;
        private string _address;
        /// <summary>
        /// Starts at 0, the plain-reply case in the tip property's own description, so a caller
        /// only needs to set it for the other case.
        /// </summary>
        private int _tip = 0;
        /// <summary>
        /// Starts at 1 instead of 0, so a reply whose floor is never assigned reports floor 1.
        /// </summary>
        private int _layer = 1;
        /// <summary>
        /// Does nothing; every initial value comes from the field initialisers above, which run
        /// before any code placed here.
        /// </summary>
        public ReplyInfo()
        {
        }
        /// <summary>
        /// 回复id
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
        /// 系统模型id
        /// </summary>
        public int sys_model_id
        {
            set { _sys_model_id = value; }
            get { return _sys_model_id; }
        }
        /// <summary>
        /// 栏目id
        /// </summary>
        public int channel_id
        {
            set { _channel_id = value; }
            get { return _channel_id; }
        }
        /// <summary>
        /// 回复的文章id
        /// </summary>
        public int article_id
        {
            set { _article_id = value; }
            get { return _article_id; }
        }
        /// <summary>
        /// 用户名
        /// </summary>
        public string username
        {
            set { _username = value; }
            get { return _username; }
        }
        /// <summary>
        /// 回复ip
        /// </summary>
        public string ip
        {
            set { _ip = value; }
            get { return _ip; }
        }
        /// <summary>
        /// 是否允许回复
        /// </summary>
        public bool locked
        {
            set { _locked = value; }
            get { return _locked; }
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string title
        {
            set { _title = value; }
            get { return _title; }
        }
        /// <summary>
        /// 回复内容
        /// </summary>
        public string content
        {
            set { _content = value; }
            get { return _content; }
        }
        /// <summary>
        /// 保存时间
        /// </summary>
        public DateTime addtime
        {
            set { _addtime = value; }
            get { return _addtime; }
        }
        /// <summary>
        /// 回复地址
        /// </summary>
        public string address
        {
            set { _address = value; }
            get { return _address; }
        }
        /// <summary>
        /// 操作类型，0=回贴1=顶帖
        /// </summary>
        public int tip
        {
            set { _tip = value; }
            get { return _tip; }
        }
        /// <summary>
        /// 楼层
        /// </summary>
        public int layer
        {
            set { _layer = value; }
            get { return _layer; }
        }
    }
}
