/*
 * Holds one article record as a mutable property bag: each public property reads and writes its
 * own private backing field with no validation, conversion or change tracking, so any value, null
 * included, is stored as given. Because the class is marked Serializable, runtime serialization
 * copies the private fields, so renaming a field changes the serialized shape.
 */
using System;

namespace Pelnolia.Cms.Model
{
    /// <summary>
    /// 文章实体类
    /// </summary>
    [Serializable]
    public class ArticleInfo
    {
        private int _id;

        private string _no;

        private string _pic;

        private string _title;

        private string _subtitle;

        private string _keyword;

        private string _description;

        private string _clsno;

        private string _clslist;

        private string _contents;

        private string _jumpurl;

        private string _info;

        private string _author;

        private string _url;

        /// <summary>
        /// Nullable ints here and below stay null until assigned, so a missing value can be told
        /// apart from zero.
        /// </summary>
        private int? _tip;

        private string _tag;

        /// <summary>
        /// A new article starts with hits at 1, not 0 or null, and code that reads hits sees 1
        /// until something overwrites it.
        /// </summary>
        private int? _hits = 1;

        private int? _orders;

        /// <summary>
        /// The three bool flags default to false and can never be null.
        /// </summary>
        private bool _commend;

        private bool _stick;

        private bool _publish;

        /// <summary>
        /// Starts at 0 rather than null, unlike tip and orders.
        /// </summary>
        private int? _switchs = 0;

        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        private DateTime _addtime;

        private string _createpath;

        private string _pagename;

        public int id { get { return _id; } set { _id = value; } }

        public string no { get { return _no; } set { _no = value; } }

        public string pic { get { return _pic; } set { _pic = value; } }

        public string title { get { return _title; } set { _title = value; } }

        public string subtitle { get { return _subtitle; } set { _subtitle = value; } }

        public string keyword { get { return _keyword; } set { _keyword = value; } }

        public string description { get { return _description; } set { _description = value; } }

        public string clsno { get { return _clsno; } set { _clsno = value; } }

        public string clslist { get { return _clslist; } set { _clslist = value; } }

        public string contents { get { return _contents; } set { _contents = value; } }

        public string jumpurl { get { return _jumpurl; } set { _jumpurl = value; } }

        public string info { get { return _info; } set { _info = value; } }

        public string author { get { return _author; } set { _author = value; } }

        public string url { get { return _url; } set { _url = value; } }

        public int? tip { get { return _tip; } set { _tip = value; } }

        public string tag { get { return _tag; } set { _tag = value; } }

        public int? hits { get { return _hits; } set { _hits = value; } }

        public int? orders { get { return _orders; } set { _orders = value; } }

        public bool commend { get { return _commend; } set { _commend = value; } }

        public bool stick { get { return _stick; } set { _stick = value; } }

        public bool publish { get { return _publish; } set { _publish = value; } }

        public int? switchs { get { return _switchs; } set { _switchs = value; } }

        public DateTime addtime { get { return _addtime; } set { _addtime = value; } }

        public string createpath { get { return _createpath; } set { _createpath = value; } }

        public string pagename { get { return _pagename; } set { _pagename = value; } }
    }
}
