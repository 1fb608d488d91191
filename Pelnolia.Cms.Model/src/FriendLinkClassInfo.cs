/*
 * Holds an id, clsno and clsname as plain get/set properties over private fields, with no
 * validation, and is marked Serializable.
 */
using System;

namespace Pelnolia.Cms.Model
{
    /// <summary>
    /// 友情链接类别
    /// </summary>
    [Serializable]
    public class FriendLinkClassInfo
    {
        private int _id;
        private string _clsno;
        private string _clsname;

        public int id { get { return _id; } set { _id = value; } }

        public string clsno { get { return _clsno; } set { _clsno = value; } }

        public string clsname { get { return _clsname; } set { _clsname = value; } }
    }
}
