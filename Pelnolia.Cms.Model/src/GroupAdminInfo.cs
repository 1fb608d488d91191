/*
 * Holds an id and the power, name and codelist strings as plain get/set properties over private
 * fields. codelist is kept as one string that nothing here splits or parses, and the class is
 * marked Serializable.
 */
using System;

namespace Pelnolia.Cms.Model
{
    /// <summary>
    /// 用户分类信息
    /// </summary>
    [Serializable]
    public class GroupAdminInfo
    {
        private int _id;
        private string _power;
        private string _name;
        private string _codelist;

        public int id { get { return _id; } set { _id = value; } }

        public string power { get { return _power; } set { _power = value; } }

        public string name { get { return _name; } set { _name = value; } }

        public string codelist { get { return _codelist; } set { _codelist = value; } }
    }
}
