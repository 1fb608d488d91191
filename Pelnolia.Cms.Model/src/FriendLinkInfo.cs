/*
 * Holds one friend link record as plain get/set properties over private fields, marked
 * Serializable. targeturl and the other strings are stored exactly as assigned, and nothing here
 * checks their form.
 */
using System;

namespace Pelnolia.Cms.Model
{
    /// <summary>
    /// 友情链接实体类
    /// </summary>
    [Serializable]
    public class FriendLinkInfo
    {
        private int _id;

        private string _clsno;

        private string _targeturl;

        private string _description;

        private string _text;

        public int id { get { return _id; } set { _id = value; } }

        public string clsno { get { return _clsno; } set { _clsno = value; } }

        public string targeturl { get { return _targeturl; } set { _targeturl = value; } }

        public string description { get { return _description; } set { _description = value; } }

        public string text { get { return _text; } set { _text = value; } }
    }
}
