/*
 * Holds one user record as plain get/set properties over private fields, plus a one-way lock flag
 * that SetLock raises. Unlike the other entity types shown, it is not marked Serializable.
 */
using System;

namespace Pelnolia.Cms.Model
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfo
    {
        private int _id;
        private string _no;
        private string _name;
        /// <summary>
        /// Stored and returned exactly as assigned, since nothing here hashes or transforms it.
        /// </summary>
        private string _password;
        private int? _money;
        private string _qq;
        private string _email;
        private int? _age;
        /// <summary>
        /// Nullable, so it holds null until assigned rather than DateTime.MinValue.
        /// </summary>
        private DateTime? _logintime;
        private string _sex;
        private string _pic;
        private string _power;
        private string _username;
        /// <summary>
        /// Only SetLock changes this field, and only to true, so once an instance is locked it
        /// stays locked for its lifetime. The property setters do not read it, so locking does not
        /// by itself block later assignments.
        /// </summary>
        private bool _islock = false;

        public int id { get { return _id; } set { _id = value; } }

        public string no { get { return _no; } set { _no = value; } }

        public string name { get { return _name; } set { _name = value; } }

        public string password { get { return _password; } set { _password = value; } }

        public int? money { get { return _money; } set { _money = value; } }

        public string qq { get { return _qq; } set { _qq = value; } }

        public string email { get { return _email; } set { _email = value; } }

        public int? age { get { return _age; } set { _age = value; } }

        public DateTime? logintime { get { return _logintime; } set { _logintime = value; } }

        public string sex { get { return _sex; } set { _sex = value; } }

        public string pic { get { return _pic; } set { _pic = value; } }

        public string power { get { return _power; } set { _power = value; } }

        public string username { get { return _username; } set { _username = value; } }

        /// <summary>
        /// 是否已经锁定
        /// </summary>
        public bool islock { get { return _islock; } }

        /// <summary>
        /// 把修改过的实体锁定
        /// </summary>
        public void SetLock()
        {
            _islock = true;
        }
    }
}
