/*
 * Data access for user accounts, stored in a table whose name and column names come from
 * WebConfig, with each query built as SQL text and run through DbHelper or Tables. The static
 * constructor runs once and loads the table's column schema, a display count, the real row count
 * and the newest user name; Add and Delete keep the last two in step. A static dictionary maps
 * session ids to user names for online tracking. Login, the pass-code Login and
 * GetUserDataTableByLogin fill it, and Logout, DeleteOnline and DelOnlineUser empty it. Every
 * instance and request shares these statics. Passwords are filtered, then hashed by Hasher, before
 * they are compared or stored.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Database;
using QuareNor.Cms.Model;
using QuareNor.Safe;

namespace QuareNor.Cms.DAL {
    public class User {
        #region 获得类的变量
        /// <summary>
        /// Holds only the column schema: the loading query's "where 1&lt;&gt;1" is never true, so
        /// the table has columns and types but no rows.
        /// </summary>
        private static readonly DataTable userTable = null;
        /// <summary>
        /// Keyed by ASP.NET session id, valued by user name, and shared by every request in the
        /// process; the concurrent dictionary lets parallel requests read and write it.
        /// </summary>
        private static ConcurrentDictionary<string, string> userNames = null;
        /// <summary>
        /// Set once from UsersFakeCount: a single number such as "10" is used as given, and a range
        /// such as "50-80" draws one random value.
        /// </summary>
        public static readonly int fakeCount = 0;
        public static int allCount = 0;
        public static string newUserName = "";
        /// <summary>
        /// Counts tracked sessions, not accounts, so one user signed in from two sessions counts
        /// twice.
        /// </summary>
        public static int userCount {
            get {
                return userNames.Count;
            }
        }
        /// <summary>
        /// Runs once before the first use of the class; if the database is unreachable here, the
        /// type initializer fails and every later use of User throws.
        /// </summary>
        static User() {
            #region 加载结构
            // The bracketed table name and "top 1" return an empty result that still carries every
            // column, so ExistsField and GetFieldType can work without reading data.
            string sql = "select top 1 * from [" + WebConfig.UsersTableName + "] where 1<>1";
            userTable = QuareNor.Database.Common.Simple.DbHelper.GetDataTable(sql);
            #endregion

            #region 加载缓存
            userNames = new ConcurrentDictionary<string, string>();
            #endregion

            #region 加载虚假总数
            string[] fs = WebConfig.UsersFakeCount.Split('-');
            if (fs.Length == 1) {
                int.TryParse(fs[0], out fakeCount);
            } else {
                Random r = new Random();
                int min = 0;
                int max = 100;
                int.TryParse(fs[0], out min);
                int.TryParse(fs[1], out max);
                // Random.Next excludes the upper bound, so "50-80" gives 50 to 79; a first number
                // larger than the second makes Next throw.
                fakeCount = r.Next(min, max);
            }
            #endregion

            #region 真实总数
            // Takes the real row count once at startup; afterwards only Add and Delete in this
            // class change it.
            allCount = int.Parse(QuareNor.Database.Common.Simple.DbHelper.GetSingle("select count(1) from [" + WebConfig.UsersTableName + "]").ToString());
            #endregion

            #region 加载最新用户名
            // Ordering by id descending and taking one row gives the user with the highest id;
            // Convert.ToString turns a null result into an empty string.
            newUserName = Convert.ToString(QuareNor.Database.Common.Simple.DbHelper.GetSingle("select top 1 [" + WebConfig.GetUserField("username") + "] from [" + WebConfig.UsersTableName + "] order by " + WebConfig.GetUserField("id") + " desc"));
            #endregion
        }
        #endregion

        #region 基本方法
        #region 检查字段存不存在
        /// <summary>
        /// 检查字段存不存在
        ///[主要用来免受单字段修改影响,如果修改了单字段,请在web.config中修改对应键值]
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool ExistsField(string fieldName) {
            return userTable.Columns.Contains(fieldName);
        }
        #endregion

        #region 返回字段类型
        /// <summary>
        /// 返回字段类型
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public Type GetFieldType(string fieldName) {
            // Columns returns null for an unknown name, so this throws unless ExistsField has
            // confirmed the column first.
            return userTable.Columns[fieldName].DataType;
        }
        #endregion

        #region 用户名是否存在
        /// <summary>
        /// 用户名是否存在
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns></returns>
        public bool Exists(string userName) {
            // The name passes through SqlFilter and is wrapped in quotes; true means the count is
            // above zero as DbHelper.Exists reports it.
            string sql = "select count(1) from [" + WebConfig.UsersTableName + "] where " + WebConfig.GetUserField("username") + "='" + StringHelper.SqlFilter(userName) + "'";
            return QuareNor.Database.Common.Simple.DbHelper.Exists(sql);
        }
        #endregion 

        #region 用户ID是否存在
        /// <summary>
        /// 用户ID是否存在
        /// </summary>
        /// <param name="idValue">ID</param>
        public bool Exists(int idValue) {
            // The id is an int, so it is concatenated as a bare numeric literal with no quotes.
            string sql = "select count(1) from [" + WebConfig.UsersTableName + "] where " + WebConfig.GetUserField("id") + "=" + idValue;
            return QuareNor.Database.Common.Simple.DbHelper.Exists(sql);
        }
        #endregion

        #region 邮箱地址是否已存在
        /// <summary>
        /// 邮箱地址是否已存在
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public bool ExistsByEmail(string email) {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [" + WebConfig.UsersTableName + "]");
            strSql.Append(" where [" + WebConfig.GetUserField("email") + "]='" + StringHelper.SqlFilter(email) + "'");
            return QuareNor.Database.Common.Simple.DbHelper.Exists(strSql.ToString());
        }
        #endregion 
        #endregion

        #region 数据操作方法
        #region 增加
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(UserInfo model) {
            //用户名为数字时登录会被当作编号，含单引号时登录不受理，不予添加
            if (QuareNor.Common.Utils.IsNumeric(model.GetField("username").ToString()) || model.GetField("username").ToString().Contains("'")) {
                return false;
            }
            // Only after the insert succeeds are the cached newest name and total updated, so a
            // failed insert leaves both unchanged.
            if (QuareNor.Database.Common.Tables.Add(WebConfig.UsersTableName, model.GetDictionary())) {
                newUserName = model.GetField("username").ToString();
                allCount++;
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(int idValue, UserInfo model) {
            // The condition is a fragment that begins with " and ", the same form GetList and
            // GetCount append after "where 1=1".
            return QuareNor.Database.Common.Tables.Update(WebConfig.UsersTableName, model.GetDictionary(), " and " + WebConfig.GetUserField("id") + "=" + idValue);
        }

        /// <summary>
        /// 按用户名更新一条数据
        /// </summary>
        public bool Update(string userName, UserInfo model) {
            // FieldFilter's result is placed without surrounding quotes, so it must form the whole
            // comparison value by itself.
            return QuareNor.Database.Common.Tables.Update(WebConfig.UsersTableName, model.GetDictionary(), " and [" + WebConfig.GetUserField("username") + "]=" + QuareNor.Cms.Custom.SqlHelper.FieldFilter(userName));
        }

        /// <summary>
        /// 更新密匙(用户名或id)
        /// </summary>
        public bool UpdatePassCode(string idOrMame, string newPassCode) {
            // A numeric argument is read as an id and any other as a user name, e.g. "42" matches
            // id 42 and "alice" matches that name; Add refuses numeric names, so the two cannot
            // collide.
            string where = !QuareNor.Common.Utils.IsNumeric(idOrMame) ? "[" + WebConfig.GetUserField("username") + "]=" + QuareNor.Cms.Custom.SqlHelper.FieldFilter(idOrMame) : "[" + WebConfig.GetUserField("id") + "]=" + idOrMame;
            // The new pass code goes in as the @pass_code parameter rather than as text in the
            // statement.
            System.Data.Common.DbParameter[] pars = { QuareNor.Database.Common.Simple.ParamHelper.MakeParam("@pass_code", newPassCode) };
            return QuareNor.Database.Common.Simple.DbHelper.ExecuteSql("update [" + WebConfig.UsersTableName + "] set [" + WebConfig.GetUserField("pass_code") + "]=@pass_code where " + where, pars) > 0;
        }

        #region 删除
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int idValue) {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [" + WebConfig.UsersTableName + "] ");
            strSql.Append(" where " + WebConfig.GetUserField("id") + "=" + idValue);
            // The total drops only when a row was really removed, so deleting a missing id leaves
            // allCount unchanged.
            if (QuareNor.Database.Common.Simple.DbHelper.ExecuteSql(strSql.ToString()) > 0) {
                allCount--;
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region 把字段格式化成字符串
        /// <summary> 
        /// 把字段格式化成字符串
        /// </summary>
        /// <param name="colname"></param>
        /// <param name="andWhere"></param>
        /// <returns></returns>
        public string GetObjectString(string colname, string andWhere) {
            // The column name is filtered and bracketed, while andWhere is appended as given and
            // must begin with " and "; a null result becomes an empty string.
            object obj = QuareNor.Database.Common.Simple.DbHelper.GetSingle(string.Format("select top 1 [{0}] from [{1}] where 1=1 {2}", StringHelper.SqlFilter(colname), WebConfig.UsersTableName, andWhere));
            return (obj == null ? "" : obj.ToString());
        }
        #endregion

        #region 获得列表
        /// <summary>
        /// 获得列表
        /// </summary>
        public DataTable GetList(string andWhere) {
            // "where 1=1" lets callers pass an empty string for all rows or a fragment starting
            // with " and ".
            string sql = "select * from [" + WebConfig.UsersTableName + "] where 1=1 " + andWhere;
            return QuareNor.Database.Common.Simple.DbHelper.GetDataTable(sql);
        }
        /// <summary>
        /// 获得列表
        /// </summary>
        public DataTable GetList(int topCount, string andWhere) {
            // topCount is inserted as a number, so 0 yields "top 0" and no rows.
            string sql = "select top " + topCount + " * from [" + WebConfig.UsersTableName + "] where 1=1 " + andWhere;
            return QuareNor.Database.Common.Simple.DbHelper.GetDataTable(sql);
        }

        /// <summary>
        /// 获得分页列表
        /// </summary>
        public DataTable GetList(int pageSize, int currPage, string columns, string andWhere) {
            // The paging SQL is built by Sql.GetRePagingString, with the configured id column as
            // its key.
            string sql = Sql.GetRePagingString(pageSize, currPage, WebConfig.UsersTableName, WebConfig.GetUserField("id"), columns, andWhere);
            return QuareNor.Database.Common.Simple.DbHelper.GetDataTable(sql);
        }
        /// <summary>
        /// 获得总数
        /// </summary>
        public int GetCount(string andWhere) {
            string sql = "select count(1) from [" + WebConfig.UsersTableName + "] where 1=1 " + andWhere;
            // The direct cast needs GetSingle to return a boxed Int32, which is what count(1)
            // gives; any other numeric type would throw InvalidCastException.
            return (int)QuareNor.Database.Common.Simple.DbHelper.GetSingle(sql);
        }
        #endregion

        #region 分拆用户
        /// <summary>
        /// 得到对应单行Datarow
        /// </summary>
        /// <param name="idOrMame"></param>
        /// <returns></returns>
        public DataRow GetUserDataRow(string idOrMame) {
            // An empty argument skips the query and falls through to return null.
            if (idOrMame != "") {
                string idOrMameText = StringHelper.SqlFilter(idOrMame);
                string where;
                if (!QuareNor.Common.Utils.IsNumeric(idOrMameText)) {
                    where = "[" + WebConfig.GetUserField("username") + "] = '" + idOrMameText + "'";
                } else {
                    where = "[" + WebConfig.GetUserField("id") + "] = " + idOrMameText;
                }
                string sql = "select top 1 * from [" + WebConfig.UsersTableName + "] where " + where;
                // This local table hides the static schema table, so the schema is left untouched.
                DataTable userTable = QuareNor.Database.Common.Simple.DbHelper.GetDataTable(sql);
                if (userTable.Rows.Count > 0) {
                    return userTable.Rows[0];
                }
            }
            return null;
        }
        #endregion

        #region 登录
        /// <summary>
        /// 通过用户名和密码登录
        /// </summary>
        /// <param name="idOrMame"></param>
        /// <param name="pass"></param>
        /// <param name="err"></param>
        public bool Login(string idOrMame, string pass, out string err) {
            // The checks run in a fixed order: quotes, blanks, the lock list, the single-login
            // map, and only then the database.
            bool isLogin = false;
            if (idOrMame.Contains("'") || pass.Contains("'")) {
                err = "对不起,请不要包含特殊字符！";
                return false;
            }
            if (idOrMame.Trim() == "" || pass.Trim() == "") {
                err = "用户名或密码为空！";
                return false;
            }
            string idOrMameText = StringHelper.SqlFilter(idOrMame);
            string passText = Hasher(StringHelper.SqlFilter(pass));
            // Wrapping both the list and the name in commas matches whole entries only: with
            // "bob,carl" the test is ",bob,carl," against ",bob,", so "bo" does not match.
            if (("," + WebConfig.UsersLockeds + ",").Contains("," + idOrMameText + ",")) {
                err = "对不起，因为某种原因,您的帐号已被锁定！";
                return false;
            }
            string oldUserName = "";
            bool saveNow = false;
            // With UsersUnityLogin off, oldUserName stays "" and saveNow stays false, so the
            // session map is neither read nor written.
            if (WebConfig.UsersUnityLogin) {
                // TryGetValue sets oldUserName to null when the session has no entry; if the
                // session already maps to another name, that entry is left as it is.
                if (!userNames.TryGetValue(System.Web.HttpContext.Current.Session.SessionID, out oldUserName)) {
                    saveNow = true;
                }
            }
            // Refuses a second login under the same name from a session already recorded with it;
            // only Logout or DeleteOnline clears that entry.
            if (oldUserName == idOrMameText) {
                err = "您已经登录了或您非正常退出过(本站实行单一登录,您可以等待" + System.Web.HttpContext.Current.Session.Timeout.ToString() + "分钟再次可登录)！";
                return false;
            }
            string where;
            if (!QuareNor.Common.Utils.IsNumeric(idOrMameText)) {
                where = "[" + WebConfig.GetUserField("username") + "] = '" + idOrMameText + "' and ";
            } else {
                where = "[" + WebConfig.GetUserField("id") + "] = " + idOrMameText + " and ";
            }
            // The stored password column is compared with the hash of the filtered input, so
            // stored values must come from the same SqlFilter-then-Hasher steps.
            string sql = "select top 1 [" + WebConfig.GetUserField("username") + "] from [" + WebConfig.UsersTableName + "] where " + where + "[" + WebConfig.GetUserField("password") + "] = '" + StringHelper.SqlFilter(passText) + "'";

            object obj = QuareNor.Database.Common.Simple.DbHelper.GetSingle(sql);
            // Success needs a non-null, non-empty user name back from the database.
            if (obj != null && obj.ToString() != "") {
                if (saveNow) {
                    // TryAdd does not overwrite, so if another request for this session added
                    // first, its value is kept.
                    userNames.TryAdd(System.Web.HttpContext.Current.Session.SessionID, idOrMameText);
                }
                string sessionKey = WebConfig.SessionUser;
                if (System.Web.HttpContext.Current.Session[sessionKey] != null) {
                    System.Web.HttpContext.Current.Session.Remove(sessionKey);
                }
                // The session holds the name read from the database rather than the typed text, so
                // a login by id still stores the user name.
                System.Web.HttpContext.Current.Session.Add(sessionKey, obj.ToString());
                isLogin = true;
                err = "";
            } else {
                err = "对不起，您未能登录，请检查是否存在此用户,或者密码是否正确";
            }
            return isLogin;
        }
        #endregion

        /// <summary>
        /// 通过密匙登录,成功后更换密匙
        /// </summary>
        public bool Login(string idOrMame, string passCode, string newPassCode, out string err) {
            // The failure message is set first so every early return carries it; it is cleared
            // only on success.
            err = "对不起，您未能登录，请检查是否存在此用户,或者密码是否正确";
            if (idOrMame.Contains("'") || passCode.Trim() == "" || ("," + WebConfig.UsersLockeds + ",").Contains("," + idOrMame + ",")) {
                return false;
            }
            string where = !QuareNor.Common.Utils.IsNumeric(idOrMame) ? "[" + WebConfig.GetUserField("username") + "]=" + QuareNor.Cms.Custom.SqlHelper.FieldFilter(idOrMame) : "[" + WebConfig.GetUserField("id") + "]=" + idOrMame;
            // The pass code is compared as given through FieldFilter, not hashed as passwords are.
            object obj = QuareNor.Database.Common.Simple.DbHelper.GetSingle("select top 1 [" + WebConfig.GetUserField("username") + "] from [" + WebConfig.UsersTableName + "] where " + where + " and [" + WebConfig.GetUserField("pass_code") + "]=" + QuareNor.Cms.Custom.SqlHelper.FieldFilter(passCode));
            if (obj == null || obj.ToString() == "") {
                return false;
            }
            System.Web.HttpContext.Current.Session[WebConfig.SessionUser] = obj.ToString();
            // Unlike password login, this overwrites the map entry and skips the single-login
            // check, whatever UsersUnityLogin is set to.
            userNames[System.Web.HttpContext.Current.Session.SessionID] = obj.ToString();
            err = "";
            // The name from the database is non-numeric because Add refuses numeric names, so
            // UpdatePassCode matches by name; the session is already set even if this update
            // changes no rows.
            return UpdatePassCode(obj.ToString(), newPassCode);
        }

        #region 退出
        /// <summary>
        /// 退出
        /// </summary>
        public void Logout() {
            // The map entry is removed only when single login is on, but the session value is
            // always removed.
            if (WebConfig.UsersUnityLogin) {
                if (userNames.ContainsKey(System.Web.HttpContext.Current.Session.SessionID)) {
                    userNames.TryRemove(System.Web.HttpContext.Current.Session.SessionID, out _);
                }
            }
            string sessionKey = WebConfig.SessionUser;
            if (System.Web.HttpContext.Current.Session[sessionKey] != null) {
                System.Web.HttpContext.Current.Session.Remove(sessionKey);
            }
        }
        #endregion

        #region 返回用户数据行
        /// <summary>
        /// 通过用户名和密码返回用户数据行
        /// </summary>
        /// <param name="idOrMame"></param>
        /// <param name="pass"></param>
        /// <param name="err"></param>
        public DataTable GetUserDataTableByLogin(string idOrMame, string pass, out string err) {
            // Repeats Login's checks but returns the matching id and name; it returns null when an
            // early check fails and an empty table when the credentials do not match.
            DataTable dt = null;
            if (idOrMame.Contains("'") || pass.Contains("'")) {
                err = "对不起,请不要包含特殊字符！";
                return null;
            }
            if (idOrMame.Trim() == "" || pass.Trim() == "") {
                err = "用户名或密码为空！";
                return null;
            }
            string idOrMameText = StringHelper.SqlFilter(idOrMame);
            string passText = Hasher(StringHelper.SqlFilter(pass));
            if (("," + WebConfig.UsersLockeds + ",").Contains("," + idOrMameText + ",")) {
                err = "对不起，因为某种原因,您的帐号已被锁定！";
                return null;
            }
            string oldUserName = "";
            bool saveNow = false;
            if (WebConfig.UsersUnityLogin) {
                if (!userNames.TryGetValue(System.Web.HttpContext.Current.Session.SessionID, out oldUserName)) {
                    saveNow = true;
                }
            }
            if (oldUserName == idOrMameText) {
                err = "您已经登录了或您非正常退出过(本站实行单一登录,您可以等待" + System.Web.HttpContext.Current.Session.Timeout.ToString() + "分钟再次可登录)！";
                return null;
            }
            string where;
            if (!QuareNor.Common.Utils.IsNumeric(idOrMameText)) {
                where = "[" + WebConfig.GetUserField("username") + "] = '" + idOrMameText + "' and ";
            } else {
                where = "[" + WebConfig.GetUserField("id") + "] = " + idOrMameText + " and ";
            }
            string sql = "select top 1 [" + WebConfig.GetUserField("id") + "],[" + WebConfig.GetUserField("username") + "] from [" + WebConfig.UsersTableName + "] where " + where + "[" + WebConfig.GetUserField("password") + "] = '" + StringHelper.SqlFilter(passText) + "'";
            dt = QuareNor.Database.Common.Simple.DbHelper.GetDataTable(sql);
            if (dt.Rows.Count > 0) {
                if (saveNow) {
                    userNames.TryAdd(System.Web.HttpContext.Current.Session.SessionID, idOrMameText);
                }
                string sessionKey = WebConfig.SessionUser;
                if (System.Web.HttpContext.Current.Session[sessionKey] != null) {
                    System.Web.HttpContext.Current.Session.Remove(sessionKey);
                }
                // The session value comes from the row's user name column, so a login by id also
                // stores the name.
                System.Web.HttpContext.Current.Session.Add(sessionKey, dt.Rows[0][WebConfig.GetUserField("username")].ToString());
                err = "";
            } else {
                err = "对不起，您未能登录，请检查是否存在此用户,或者密码是否正确";
            }
            return dt;
        }
        #endregion

        #region 取得在线用户名
        /// <summary>
        /// 取得在线用户名
        /// </summary>
        /// <param name="sessionid"></param>
        /// <returns></returns>
        public string GetOnlineUserName(string sessionid) {
            string outValue = "";
            // TryGetValue sets outValue to null for an unknown session, so the result is null
            // rather than "".
            userNames.TryGetValue(sessionid, out outValue);
            return outValue;
        }
        #endregion

        #region 退出在线的指定用户
        /// <summary>
        /// 退出在线的指定用户
        /// </summary>
        public bool DeleteOnline(params string[] sessionids) {
            // A call with no arguments passes an empty array, not null, and returns false; only an
            // explicit null clears every entry.
            if (sessionids == null) {
                if (userNames.Count > 0) {
                    userNames.Clear();
                    return true;
                }
                return false;
            } else {
                bool result = false;
                // Returns true if at least one given session was present and removed.
                foreach (string id in sessionids) {
                    if (userNames.ContainsKey(id)) {
                        userNames.TryRemove(id, out _);
                        result = true;
                    }
                }
                return result;
            }
        }
        #endregion

        /// <summary>
        /// 在线会员列表
        /// </summary>
        public DataTable GetOnlineUsers() {
            // Starting the list with '' keeps the IN clause valid when nobody is online: it
            // becomes "in ('')" and matches no user.
            StringBuilder names = new StringBuilder("''");
            foreach (string name in userNames.Values) {
                names.Append("," + QuareNor.Cms.Custom.SqlHelper.FieldFilter(name));
            }
            return GetList(" and [" + WebConfig.GetUserField("username") + "] in (" + names.ToString() + ")");
        }

        /// <summary>
        /// 退出在线的指定会员
        /// </summary>
        public void DelOnlineUser(string username) {
            // Gathers every session mapped to the name, so a user signed in from two sessions
            // loses both entries.
            List<string> sessionids = new List<string>();
            foreach (KeyValuePair<string, string> info in userNames) {
                if (info.Value == username) sessionids.Add(info.Key);
            }
            DeleteOnline(sessionids.ToArray());
        }

        #region 在线用户格式化
        /// <summary>
        /// 在线用户格式化
        /// </summary>
        /// <param name="uTemplet"></param>
        /// <returns></returns>
        public string GetUserFormat(string uTemplet) {
            StringBuilder strBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> info in userNames) {
                // {0} receives the session id and {1} the user name, e.g. "<li>{1}</li>" gives one
                // item per session; a template using {2} makes Format throw.
                strBuilder.Append(string.Format(uTemplet, info.Key, info.Value));
            }
            return strBuilder.ToString();
        }
        #endregion

        #region 修改密码
        /// <summary>
        /// 修改密码
        /// </summary>
        public bool ModifyPass(string idOrMame, string oldPass, string newPass) {
            if (idOrMame.Contains("'") || oldPass.Contains("'") || newPass.Contains("'")) {
                return false;
            }
            // The two passwords are compared as typed, before hashing, and a blank new password is
            // refused.
            if (oldPass == newPass || newPass.Trim() == "") {
                return false;
            }
            string idOrMameText = StringHelper.SqlFilter(idOrMame);
            string oldPassText = Hasher(StringHelper.SqlFilter(oldPass));
            string newPassText = Hasher(StringHelper.SqlFilter(newPass));
            string where;
            if (!QuareNor.Common.Utils.IsNumeric(idOrMameText)) {
                where = "[" + WebConfig.GetUserField("username") + "] = '" + idOrMameText + "' and ";
            } else {
                where = "[" + WebConfig.GetUserField("id") + "] = " + idOrMameText + " and ";
            }
            // The old password must match first, using the same filter-then-hash steps as Login.
            string sql = "select top 1 [" + WebConfig.GetUserField("username") + "] from [" + WebConfig.UsersTableName + "] where " + where + "[" + WebConfig.GetUserField("password") + "] = '" + StringHelper.SqlFilter(oldPassText) + "'";
            bool result = false;
            object obj = QuareNor.Database.Common.Simple.DbHelper.GetSingle(sql);
            if (obj != null && obj.ToString() != "") {
                //session
                string sessionKey = WebConfig.SessionUser;
                // The new hash is made with those same steps, so a later Login with the new
                // password matches; the row is chosen by the name read back above.
                string sql2 = "update [" + WebConfig.UsersTableName + "] set  [" + WebConfig.GetUserField("password") + "]='" + StringHelper.SqlFilter(newPassText) + "' where [" + WebConfig.GetUserField("username") + "] = '" + obj.ToString() + "'";
                result = QuareNor.Database.Common.Simple.DbHelper.ExecuteSql(sql2) > 0;
                // The session value is rewritten only when a user is already stored in it.
                if (System.Web.HttpContext.Current.Session[sessionKey] != null) {
                    System.Web.HttpContext.Current.Session[sessionKey] = obj.ToString();
                }
            }
            // False when the old password does not match or the update changes no rows.
            return result;
        }
        #endregion

        #region 加密用户密码
        /// <summary>
        /// 加密用户密码
        /// </summary>
        /// <param name="hashText"></param>
        /// <returns></returns>
        public string Hasher(string hashText) {
            try {
                // UsersEncryptWay must parse as an integer, or a FormatException is thrown; any
                // number outside the three cases falls back to MD5.
                switch (int.Parse(WebConfig.UsersEncryptWay)) {
                    case (int)Type_UsersPass.standard:
                        return Encrypter.MD5(hashText);
                    case (int)Type_UsersPass.custom:
                        return UserHasher(hashText);
                    case (int)Type_UsersPass.other:
                        // 接口地址后接编码后的明文，接口返回其密文
                        System.Net.WebRequest myHttpWebRequest = System.Net.WebRequest.Create(WebConfig.UsersEncryptInterface + System.Web.HttpUtility.UrlEncode(hashText));
                        // The configured interface URL has the URL-encoded text appended, and the
                        // whole response body is returned as the hash.
                        System.Net.WebResponse myHttpWebResponse = myHttpWebRequest.GetResponse();
                        System.IO.Stream receiveStream = myHttpWebResponse.GetResponseStream();
                        System.IO.StreamReader readerOfStream = new System.IO.StreamReader(receiveStream, System.Text.Encoding.Default);
                        string strHTML = readerOfStream.ReadToEnd();
                        receiveStream.Close();
                        readerOfStream.Close();
                        return strHTML;
                    default:
                        return Encrypter.MD5(hashText);
                }
            } catch {
                // A failed hash is passed on: an empty one would match an empty stored password.
                throw;
            }
        }
        #endregion

        #region 自定义加密
        /// <summary>
        /// 自定义加密
        /// </summary>
        /// <param name="hashText"></param>
        /// <returns></returns>
        private string UserHasher(string hashText) {
            // Gives the same MD5 as the standard case, so hashes stored under either setting stay
            // valid when switching between the two.
            return Encrypter.MD5(hashText);
        }
        #endregion 

        #region 校验邮箱
        /// <summary>
        /// 校验邮箱
        /// </summary>
        public bool Verify(string emailCode) {
            bool result = false;
            // Enables every row whose email code equals the filtered value.
            string sql = "update " + WebConfig.UsersTableName + " set [" + WebConfig.GetUserField("enable") + "]=1 where " + WebConfig.GetUserField("email_code") + "='" + StringHelper.SqlFilter(emailCode) + "'";
            try {
                // Any database error is swallowed, and the method then returns false just as it
                // does when no row matched.
                if (QuareNor.Database.Common.Simple.DbHelper.ExecuteSql(sql) > 0) {
                    result = true;
                }
            } catch { }
            return result;
        }
        #endregion 

        #region 覆盖最后登录地址
        /// <summary>
        /// 覆盖最后登录地址
        /// </summary>
        public void Logined(int userid) {
            // The address from GetRealIP is filtered and written to the last_ip column of the
            // given id; no check is made on how many rows change.
            string ip = QuareNor.Common.Utils.GetRealIP();
            string sql = "update " + WebConfig.UsersTableName + " set  [" + WebConfig.GetUserField("last_ip") + "]='" + StringHelper.SqlFilter(ip) + "' where [" + WebConfig.GetUserField("id") + "] = " + userid;
            QuareNor.Database.Common.Simple.DbHelper.ExecuteSql(sql);
        }
        #endregion
    }
}
