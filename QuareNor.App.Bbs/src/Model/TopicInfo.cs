/*
 * Plain data holder for one forum topic. Every property reads and writes its own private backing
 * field, with no validation, defaulting or cross-field logic.
 */
using System;

namespace QuareNor.App.Bbs.Model
{
    /// <summary>
    /// 主题属性
    /// </summary>
    [Serializable]
    public class TopicInfo
    {
        /// <summary>
        /// The class is marked Serializable, so runtime serialization writes these private fields
        /// by name; renaming a backing field changes the serialized shape.
        /// </summary>
        private int _id;
        /// <summary>
        /// An int that is 0 until assigned; nothing in this class generates or checks it.
        /// </summary>
        public int id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        /// <summary>
        /// A string that stays null until set, like every string property here.
        /// </summary>
        private string _no;
        public string no
        {
            get { return this._no; }
            set { this._no = value; }
        }
        private int _section_id;
        public int section_id
        {
            get { return this._section_id; }
            set { this._section_id = value; }
        }
        private int _user_id;
        public int user_id
        {
            get { return this._user_id; }
            set { this._user_id = value; }
        }
        /// <summary>
        /// Stored exactly as given, with no format check.
        /// </summary>
        private string _ip;
        public string ip
        {
            get { return this._ip; }
            set { this._ip = value; }
        }
        /// <summary>
        /// Kept as an int rather than a bool, so any integer is accepted; the same holds for
        /// commend, stick and publish.
        /// </summary>
        private int _locked;
        public int locked
        {
            get { return this._locked; }
            set { this._locked = value; }
        }
        private string _title;
        public string title
        {
            get { return this._title; }
            set { this._title = value; }
        }
        private string _subtitle;
        public string subtitle
        {
            get { return this._subtitle; }
            set { this._subtitle = value; }
        }
        private string _keyword;
        public string keyword
        {
            get { return this._keyword; }
            set { this._keyword = value; }
        }
        private string _description;
        public string description
        {
            get { return this._description; }
            set { this._description = value; }
        }
        /// <summary>
        /// A single string; this class neither splits nor checks its contents, and the same holds
        /// for attach_idlist.
        /// </summary>
        private string _images;
        public string images
        {
            get { return this._images; }
            set { this._images = value; }
        }
        private string _content;
        public string content
        {
            get { return this._content; }
            set { this._content = value; }
        }
        /// <summary>
        /// A DateTime that is never set stays at DateTime.MinValue, which also applies to
        /// last_reply_time.
        /// </summary>
        private DateTime _addtime;
        public DateTime addtime
        {
            get { return this._addtime; }
            set { this._addtime = value; }
        }
        private string _author;
        public string author
        {
            get { return this._author; }
            set { this._author = value; }
        }
        private string _url;
        public string url
        {
            get { return this._url; }
            set { this._url = value; }
        }
        private int _tip;
        public int tip
        {
            get { return this._tip; }
            set { this._tip = value; }
        }
        private string _tag;
        public string tag
        {
            get { return this._tag; }
            set { this._tag = value; }
        }
        private int _hits;
        public int hits
        {
            get { return this._hits; }
            set { this._hits = value; }
        }
        private int _orders;
        public int orders
        {
            get { return this._orders; }
            set { this._orders = value; }
        }
        private int _commend;
        public int commend
        {
            get { return this._commend; }
            set { this._commend = value; }
        }
        private int _stick;
        public int stick
        {
            get { return this._stick; }
            set { this._stick = value; }
        }
        private int _publish;
        public int publish
        {
            get { return this._publish; }
            set { this._publish = value; }
        }
        private string _attach_idlist;
        public string attach_idlist
        {
            get { return this._attach_idlist; }
            set { this._attach_idlist = value; }
        }
        /// <summary>
        /// reply_count and the last_reply_* properties are independent values; nothing here keeps
        /// them consistent with each other.
        /// </summary>
        private int _reply_count;
        public int reply_count
        {
            get { return this._reply_count; }
            set { this._reply_count = value; }
        }
        private int _last_reply_id;
        public int last_reply_id
        {
            get { return this._last_reply_id; }
            set { this._last_reply_id = value; }
        }
        private string _last_reply_title;
        public string last_reply_title
        {
            get { return this._last_reply_title; }
            set { this._last_reply_title = value; }
        }
        private string _last_reply_user;
        public string last_reply_user
        {
            get { return this._last_reply_user; }
            set { this._last_reply_user = value; }
        }
        private DateTime _last_reply_time;
        public DateTime last_reply_time
        {
            get { return this._last_reply_time; }
            set { this._last_reply_time = value; }
        }


    }
}
