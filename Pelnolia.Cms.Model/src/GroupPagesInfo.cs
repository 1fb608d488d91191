/*
 * Holds an id with the codeno, pagename and groupname strings as plain get/set properties over
 * private fields, storing each value as given with no checks, and is marked Serializable.
 */
using System;

namespace Pelnolia.Cms.Model
{
    /// <summary>
    /// 会员分类信息
    /// </summary>
    [Serializable]
    public class GroupPagesInfo
    {
        private int _id;
        private string _codeno;
        private string _pagename;
        private string _groupname;

        public int id { get { return _id; } set { _id = value; } }

        public string codeno { get { return _codeno; } set { _codeno = value; } }

        public string pagename { get { return _pagename; } set { _pagename = value; } }

        public string groupname { get { return _groupname; } set { _groupname = value; } }
    }
}
