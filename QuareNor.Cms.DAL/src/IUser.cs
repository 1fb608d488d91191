/*
 * Data access for site members: it builds SQL text against the configured user table and its log
 * table, and it tracks who is signed in. Static state is loaded once by the type initializer and
 * then kept up to date by Add and Delete, which adjust allCount and newUserName. The login methods
 * all go through ULogin, which checks the row, puts the user in the shared dicUserOnlines map
 * under lockHelper, and stores the user name in the session. Logout and the online helpers later
 * read that same map and session key. Visitor totals live separately in Application state and
 * change only through AddOnline, DelOnline and ReSetOnline.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Threading;
using QuareNor.Database.Common.Simple;
using QuareNor.Safe;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using DbConn = QuareNor.Database.Common.Simple.DbHelper;

namespace QuareNor.Cms.DAL
{

    /// <summary>
    /// 数据层-用户
    /// </summary>
    public class IUser
    {


        #region Params
        /// <summary>
        /// 统计字段
        /// </summary>
        private const string user_visit_count = "user-visit-count";
        /// <summary>
        /// 日志数据表(系统改变后需要同时修改)
        /// </summary>
        static readonly string logTableName = SiteConfig.TablePrefix + "user_log";
        /// <summary>
        /// 锁辅助驱动
        /// </summary>
        static object lockHelper = new object();
        /// <summary>
        /// 在线人员
        /// </summary>
        static volatile Dictionary<string, string> dicUserOnlines = null;
        /// <summary>
        /// 伪在线人数
        /// </summary>
        public readonly static int fakeCount = 0;
        /// <summary>
        /// 伪总会员数
        /// </summary>
        public static int allCount = 0;
        /// <summary>
        /// 最新会员
        /// </summary>
        public static string newUserName = "";
        #endregion


        #region 静态属性

        /// <summary>
        /// 获取在线人数
        /// </summary>
        public static int onlineCount
        {
            // The cast depends on the type initializer having stored the int 0 under this key;
            // AddOnline and DelOnline change it from there.
            get { return (int)HttpContext.Current.Application[user_visit_count]; }
        }
        /// <summary>
        /// 在线会员数量
        /// </summary>
        public static int onlineUserCount
        {
            // The map holds one entry per user name, so a user signed in from two sessions counts
            // once.
            get { return dicUserOnlines.Count; }
        }

        #endregion


        /// <summary>
        /// 初始捕获
        /// </summary>
        static IUser()
        {
            //初始化参数
            dicUserOnlines = new Dictionary<string, string>();
            // The initializer reads HttpContext.Current, so the type must first be touched while a
            // request is in progress, or this line fails and the type cannot be used.
            HttpContext.Current.Application[user_visit_count] = 0;
            //获取用户表数据
            string[] arrUFC = UserConfig.UsersFakeCount.Split('-');
            // The setting is either one number or a range "s-e". For example, "30" gives 30. A
            // text that won't parse gives 0, because TryParse writes zero on failure.
            if (arrUFC.Length == 1)
            {
                int.TryParse(arrUFC[0], out fakeCount);
            }
            else
            {
                // For example, "10-50" gives Random.Next(10, 50), a value from 10 to 49 because
                // the upper bound is exclusive. If s is greater than e, Random.Next throws and the
                // type initializer fails.
                Random rm = new Random();
                int s = 0, e = 100;
                // TryParse writes 0 into s or e when parsing fails, so the defaults 0 and 100 only
                // stand until these calls run.
                int.TryParse(arrUFC[0], out s);
                int.TryParse(arrUFC[1], out e);
                fakeCount = rm.Next(s, e);
            }
            // int.Parse throws if GetSingle returns null, so a missing or unreadable user table
            // stops the type from loading.
            allCount = int.Parse(DbConn.GetSingle("select count(1) from [" + UserConfig.UsersTableName + "]").ToString());
            // The newest member is taken as the row with the highest id. newUserName stays "" if
            // the table is empty.
            object tobj = DbConn.GetSingle("select top 1 [" + UserConfig.GetFieldName("username") + "] from [" + UserConfig.UsersTableName + "]  order by " + UserConfig.GetFieldName("id") + " desc");
            if (tobj != null)
            {
                newUserName = tobj.ToString();
            }

        }

        #region 判断数据是否存在


        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string userName)
        {
            // The filtered value is added without quotes around it, unlike the StrFilter results
            // elsewhere in this class, which are wrapped in quotes.
            string strSql = "select top 1 [" + UserConfig.GetFieldName("id") + "] from [" + UserConfig.UsersTableName + "] where " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName);
            return DbConn.Exists(strSql);
        }



        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int idValue)
        {
            // An int id can be placed straight into the SQL text.
            string strSql = "select top 1 [" + UserConfig.GetFieldName("id") + "] from [" + UserConfig.UsersTableName + "] where " + UserConfig.GetFieldName("id") + "=" + idValue.ToString();
            return DbConn.Exists(strSql);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool ExistsByEmail(string email)
        {
            // Lets callers check that an email address is not already registered before adding a
            // user.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [" + UserConfig.GetFieldName("id") + "] from [" + UserConfig.UsersTableName + "]");
            strSql.Append(" where [" + UserConfig.GetFieldName("email") + "]=" + SqlHelper.FieldFilter(email));
            return DbConn.Exists(strSql.ToString());
        }

        #endregion


        #region 添加/更改(Add/Update)


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(IUserInfo model)
        {
            // Numeric user names are refused because GetDataRow, ULogin, UpdatePassCode and the
            // other lookups read a numeric string as an id. A user named "123" could never be
            // found by name.
            if (Utils.IsNumeric(model.GetField("username").ToString()))
            {
                return false;
            }

            // The cached counters only change after the insert reports success, so they follow
            // what is in the table.
            if (ITable.Add(UserConfig.UsersTableName, model.GetDictionary()))
            {
                newUserName = model.GetField("username").ToString();
                allCount++;
                return true;
            }

            return false;
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(int idValue, IUserInfo model)
        {
            // ITable.Update receives a condition that starts with " and ", so it must add it after
            // its own base WHERE clause.
            return ITable.Update(UserConfig.UsersTableName, model.GetDictionary(), " and " + UserConfig.GetFieldName("id") + "=" + idValue.ToString());
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string userName, IUserInfo model)
        {
            return ITable.Update(UserConfig.UsersTableName, model.GetDictionary(), " and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
        }


        /// <summary>
        /// 更新密匙
        /// </summary>
        public bool UpdatePassCode(string userName, string newPassCode)
        {
            // As in the login lookups, a numeric value is matched against the id column and
            // anything else against the username column.
            string wStr = !Utils.IsNumeric(userName) ? "[" + UserConfig.GetFieldName("username") + "] = " + SqlHelper.FieldFilter(userName) : "[" + UserConfig.GetFieldName("id") + "] = " + userName;

            // Returns false when no row matched, for example when the user does not exist.
            return DbConn.ExecuteSql("update " + UserConfig.UsersTableName + " set " + UserConfig.GetFieldName("pass_code") + "=" + SqlHelper.FieldFilter(newPassCode) + " where " + wStr) > 0;
        }


        #endregion



        #region 删除(Delete)

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int idValue)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [" + UserConfig.UsersTableName + "] ");
            strSql.Append(" where " + UserConfig.GetFieldName("id") + "=" + idValue.ToString());
            // allCount is decremented only when a row was actually deleted, so a missing id leaves
            // the counter unchanged.
            if (DbConn.ExecuteSql(strSql.ToString()) > 0)
            {
                allCount--;
                return true;
            }

            return false;
        }


        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool DeleteLog(int id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ");
            strSql.Append(logTableName);
            strSql.Append(" where [id]=@id");
            // Unlike the other statements here, the id is sent as a DbParameter instead of being
            // written into the SQL text.
            DbParameter[] parameters = 
			{
				ParamHelper.MakeParam("@id",id)
			};
            return DbHelper.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        #endregion

        #region 获取IDataReader(GetReader)



        /// <summary>
        /// 根据任意字段，获得某个字段数据
        /// </summary>
        public static string GetObjectString(string colName, string andWhereOrderBy)
        {
            // andWhereOrderBy is appended after "where 1=1", so it has to start with " and ..." or
            // " order by ...". For example, " and [grade]=2 order by [id] desc". A missing value
            // comes back as "".
            object obj = DbConn.GetSingle("select top 1 [" + SqlHelper.StrFilter(colName) + "] from [" + UserConfig.UsersTableName + "] where 1=1 " + andWhereOrderBy + "");
            return (obj == null) ? "" : obj.ToString();
        }



        /// <summary>
        /// 获得数据列表(IDataReader)
        /// </summary>
        public static IDataReader GetReader(int topCount, string colNames, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // A topCount of 0 or less leaves out TOP and returns all matching rows. The caller
            // owns the open reader and has to close it, as GetArray and GetDictionary do.
            strSql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " " + colNames + " from " + UserConfig.UsersTableName + "  where 1=1 " + andWhereOrderBy);
            return DbConn.ExecuteReader(strSql.ToString());

        }


        /// <summary>
        /// 获得数据列表(DataTable)
        /// </summary>
        public DataTable GetList(string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + UserConfig.UsersTableName);
            // An empty string leaves out the WHERE clause completely. Any other value must start
            // with " and" or " order by".
            if (andWhereOrderBy != "")
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            return DbConn.GetDataTable(strSql.ToString());
        }



        /// <summary>
        /// 获得数据列表(DataTable)
        /// </summary>
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " * from " + UserConfig.UsersTableName);
            if (andWhereOrderBy != "")
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            return DbConn.GetDataTable(strSql.ToString());
        }


        #endregion


        #region 获取分页数据(GetLit)



        /// <summary>
        /// 获得分页记录
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string strSql, string orderBy)
        {

            // strSql is a full SELECT statement. SqlHelper.GetPagingString wraps it to pick the
            // page currPageCount of size pageSize, using recordCount and orderBy.
            return DbConn.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql, orderBy));
        }


        /// <summary>
        /// 获得分页记录
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            // Same as the overload above, but it builds the inner SELECT from the column list and
            // an optional " and ..." filter.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + colNames + " from " + UserConfig.UsersTableName);
            if (andWhere != "")
            {
                strSql.Append(" where 1=1 " + andWhere);
            }
            return DbConn.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy));
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetCount(string andWhereOrderBy)
        {
            string strSql = "select count(1) from [" + UserConfig.UsersTableName + "] where 1=1 " + andWhereOrderBy;
            object obj = DbConn.GetSingle(strSql);
            // A null result becomes 0. Any other result goes through int.Parse.
            return obj != null ? int.Parse(obj.ToString()) : 0;
        }
        #endregion

        #region 获取DataRow/String[]/Dictionary(GetRow/GetArray/GetDic)


        /// <summary>
        /// 获得数据行列表(DataTable)
        /// </summary>
        /// <param name="idOrMame">ID或UserName</param>
        /// <returns>DataRow</returns>
        public DataRow GetDataRow(string idOrMame)
        {
            // An empty key returns null without touching the database.
            if (idOrMame != "")
            {
                string tid = SqlHelper.StrFilter(idOrMame);
                // A numeric key is compared with the id column, unquoted. Any other key is
                // compared with username, inside quotes.
                string wStr = !Utils.IsNumeric(tid) ? "[" + UserConfig.GetFieldName("username") + "] = '" + tid + "'" : "[" + UserConfig.GetFieldName("id") + "] = " + tid;
                string sqlText = "select top 1 * from [" + UserConfig.UsersTableName + "] where " + wStr;

                DataTable TempDT = DbConn.GetDataTable(sqlText);
                if (TempDT.Rows.Count > 0)
                {
                    return TempDT.Rows[0];
                }
            }

            return null;
        }


        /// <summary>
        /// 根据任意字段，获得数据行列表(DataTable)
        /// </summary>
        public DataRow GetDataRow(string idOrMame, string cloNames)
        {
            if (idOrMame != "")
            {
                string tid = SqlHelper.StrFilter(idOrMame);
                string wStr = !Utils.IsNumeric(tid) ? "[" + UserConfig.GetFieldName("username") + "] = '" + tid + "'" : "[" + UserConfig.GetFieldName("id") + "] = " + tid;
                // cloNames is placed into the SELECT list unchanged, so it must be valid column
                // syntax such as "[id],[email]".
                string sqlText = "select top 1 " + cloNames + " from [" + UserConfig.UsersTableName + "] where " + wStr;

                DataTable TempDT = DbConn.GetDataTable(sqlText);
                if (TempDT.Rows.Count > 0)
                {
                    return TempDT.Rows[0];
                }
            }

            return null;

        }



        /// <summary>
        /// 根据任意字段，获得数据列表(数组)
        /// </summary>
        public static string[] GetArray(string colNames, string andWhereOrderBy)
        {
            // Square brackets are removed so the names can be used as reader column keys. For
            // example, "[id],[email]" becomes {"id","email"}.
            string[] colArr = colNames.Replace("[", "").Replace("]", "").Split(',');       //列数组
            int colCount = colArr.Length;
            if (colCount == 0) { return null; }

            bool haveReadData = false;
            string[] objA = new string[colCount];
            IDataReader reader = GetReader(1, colNames, andWhereOrderBy);
            if (reader != null)
            {
                if (reader.Read())
                {
                    haveReadData = true;
                    for (int i = 0; i < colCount; i++)
                    {
                        // Columns are looked up by name, so each entry in colNames must match a
                        // column name in the result exactly.
                        objA[i] = reader[colArr[i]].ToString();
                    }
                }
                reader.Close();
            }

            // Returns null when no row matched, so callers can tell "no row" apart from a row of
            // empty values.
            return haveReadData ? objA : null;
        }




        /// <summary>
        /// 根据任意字段，获得数据列表(字典)
        /// </summary>
        /// <param name="idOrMame">ID或UserName</param>
        /// <param name="cloNames">获取列名(多列名用逗号分开)</param>
        /// <returns>StringDictionary</returns>
        public StringDictionary GetDictionary(string idOrMame, string cloNames)
        {
            // Brackets are removed only to count the columns. The keys below come from the
            // reader's own column names.
            string[] colArr = cloNames.Replace("[", "").Replace("]", "").Split(',');       //列数组
            int colCount = colArr.Length;
            if (colCount == 0) { return null; }

            StringDictionary sd = null;
            string tId = SqlHelper.StrFilter(idOrMame);
            // The condition starts with " and " because GetReader appends it after "where 1=1".
            string andWhere = !Utils.IsNumeric(tId) ? " and [" + UserConfig.GetFieldName("username") + "] = '" + tId + "'" : " and [" + UserConfig.GetFieldName("id") + "] = " + tId;


            IDataReader reader = GetReader(1, cloNames, andWhere);
            if (reader != null)
            {
                if (reader.Read())
                {
                    sd = new StringDictionary();
                    for (int i = 0; i < colCount; i++)
                    {
                        // StringDictionary stores keys in lower case, so callers must look them up
                        // in lower case.
                        sd.Add(reader.GetName(i), reader[i].ToString());
                    }
                }

                reader.Close();
            }

            // Stays null when the key matches no row.
            return sd;
        }

        #endregion




        #region 五个常用方法
        /// <summary>
        /// 获得日志分页记录
        /// </summary>
        public DataTable GetLogList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // Paged query over the log table, built the same way as the user-table paging
            // overload.
            strSql.Append("select " + colNames + " from " + logTableName);
            if (andWhere != "")
            {
                strSql.Append(" where 1=1 " + andWhere);
            }
            return DbConn.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy));
        }

        /// <summary>
        /// 获取日志记录总数
        /// </summary>
        public int GetLogCount(string andWhereOrderBy)
        {
            // Same counting rule as GetCount, but against the log table.
            string strSql = "select count(1) from [" + logTableName + "] where 1=1 " + andWhereOrderBy;
            object obj = DbConn.GetSingle(strSql);
            return obj != null ? int.Parse(obj.ToString()) : 0;
        }


        /// <summary>
        /// The checks run in order: quote characters, blank input, the lock list, the row lookup,
        /// then the enable flag. The first failure sets err and returns false. passColName chooses
        /// which column passValue is compared with, which is how Login, the pass-code login and
        /// LoginOauth share this method.
        /// </summary>
        private bool ULogin(string idOrMame, string passValue, string passColName, out string err)
        {
            err = "";
            // Any quote in either input is refused before any SQL is built.
            if (idOrMame.Contains("'") || passValue.Contains("'"))
            {
                err = "对不起,请不要包含特殊字符！";
                return false;
            }

            if (idOrMame.Trim() == "" || passValue.Trim() == "")
            {
                err = "用户名或密码为空！";
                return false;
            }

            string tId = SqlHelper.StrFilter(idOrMame);
            // The lock list is a comma-separated setting. Commas are added on both sides so that
            // only whole entries match. For example, "bob,amy" becomes ",bob,amy,", which contains
            // ",bob," but not ",bo,".
            if (("," + UserConfig.UsersLockeds + ",").Contains("," + tId + ","))
            {
                err = "对不起，因为某种原因,您的帐号已被锁定！";
                return false;
            }

            // The condition ends with " and " so that the password comparison added in the
            // GetReader call completes it.
            string andWhere = !Utils.IsNumeric(tId) ? " and [" + UserConfig.GetFieldName("username") + "] = '" + tId + "' and " : " and [" + UserConfig.GetFieldName("id") + "] = " + tId + " and ";

            string tidValue = "";
            string nameValue = "";
            string enableValue = "";
            string gradeValue = "";

            bool readExists = false;

            // The user is found by matching id or name together with the credential column, so a
            // wrong password gives no row rather than a separate error.
            IDataReader reader = GetReader(1, UserConfig.GetFieldName("id") + "," + UserConfig.GetFieldName("username") + "," + UserConfig.GetFieldName("enable") + "," + UserConfig.GetFieldName("grade"), andWhere + passColName + "=" + SqlHelper.FieldFilter(passValue) + "");
            if (reader != null)
            {
                if (reader.Read())
                {
                    tidValue = reader[UserConfig.GetFieldName("id")].ToString();
                    nameValue = reader[UserConfig.GetFieldName("username")].ToString();
                    gradeValue = reader[UserConfig.GetFieldName("grade")].ToString();
                    enableValue = reader[UserConfig.GetFieldName("enable")].ToString();
                    readExists = true;
                }
                reader.Close();
            }


            //如果不存在此记录
            if (!readExists)
            {
                err = "对不起，您未能登录，请检查是否存在此用户,或者密码是否正确";
                return false;
            }
            else if (enableValue == "" || enableValue == "0")
            {
                err = "对不起，您的帐号未审核！";
                return false;
            }
            else
            {
                // Any earlier entry for this name is replaced, so the map points to the newest
                // session. The value is the grade followed by the session ID. GetOnlineFormat
                // reads its first character and DelOnlineUser and DelAnyOnlineUser compare
                // Substring(1), so this relies on the grade being one character long.
                lock (lockHelper)
                {
                    if (dicUserOnlines.ContainsKey(nameValue))
                    {
                        dicUserOnlines.Remove(nameValue);
                    }
                    dicUserOnlines.Add(nameValue, gradeValue + HttpContext.Current.Session.SessionID);

                }


                //Session
                string sessionName = "QuareNor_User";
                // The session keeps only the user name under "QuareNor_User". Logout and
                // DelAnyOnlineUser read it back from there.
                if (HttpContext.Current.Session[sessionName] != null)
                {
                    HttpContext.Current.Session.Remove(sessionName);
                }
                HttpContext.Current.Session.Add(sessionName, nameValue);
                return true;
            }
        }


        /// <summary>
        /// 第三方账户登录
        /// </summary>
        public bool LoginOauth(string idOrMame, string loginedfrom, out string err)
        {
            // The third-party source value is used as the credential and compared with the
            // loginedfrom column instead of a password.
            return ULogin(idOrMame, loginedfrom, UserConfig.GetFieldName("loginedfrom"), out err);
        }


        /// <summary>
        /// 登录方式1
        /// </summary>
        /// <param name="idOrMame">帐户名</param>
        /// <param name="passWord">密码(原始密码,未加密)</param>
        /// <param name="err">错误</param>
        /// <returns>是否登录成功</returns>
        public bool Login(string idOrMame, string passWord, out string err)
        {
            // The plain password is filtered, then hashed with Hasher, so the stored password
            // column must hold a value made in the same way.
            return ULogin(idOrMame, Hasher(SqlHelper.StrFilter(passWord)), UserConfig.GetFieldName("password"), out err);
        }

        /// <summary>
        /// 登录方式2
        /// </summary>
        /// <param name="idOrMame">帐户名</param>
        /// <param name="passCode">密匙</param>
        /// <param name="err">错误</param>
        /// <returns>是否登录成功</returns>
        public bool Login(string idOrMame, string passCode, string newPassCode, out string err)
        {
            // After a successful pass-code login the code is replaced by newPassCode, so each code
            // works only once. The update's result is not checked, and true is returned either
            // way.
            if (ULogin(idOrMame, passCode, UserConfig.GetFieldName("pass_code"), out err))
            {

                string tId = SqlHelper.StrFilter(idOrMame);
                string andWhere = !Utils.IsNumeric(tId) ? "[" + UserConfig.GetFieldName("username") + "] = '" + tId + "'" : "[" + UserConfig.GetFieldName("id") + "] = " + tId;

                //更新key
                DbConn.ExecuteSql("update " + UserConfig.UsersTableName + " set " + UserConfig.GetFieldName("pass_code") + "=" + SqlHelper.FieldFilter(newPassCode) + " where " + andWhere);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void Logout()
        {
            // Does nothing when the session holds no user name.
            string sessionName = "QuareNor_User";
            if (HttpContext.Current.Session[sessionName] != null)
            {
                string tUsername = SqlHelper.StrFilter(HttpContext.Current.Session[sessionName].ToString());
                // The online entry is removed only if it belongs to this session, so signing out
                // an old session does not remove a newer login.
                DelOnlineUser(tUsername, HttpContext.Current.Session.SessionID);

                Utils.SetCookie("QuareNor_UserCode", "");
                HttpContext.Current.Session.Remove(sessionName);
            }
        }


        #endregion


        #region 在线人数统计

        /// <summary>
        /// 获取在线人员列表
        /// </summary>
        public static string GetOnlineFormat(string htmlFormat)
        {
            StringBuilder sb = new StringBuilder();
            lock (lockHelper)
            {
                foreach (KeyValuePair<string, string> kvp in dicUserOnlines)
                {
                    // htmlFormat receives {0} as the first character of the stored value (the
                    // grade) and {1} as the user name. For example, "<li class='g{0}'>{1}</li>".
                    sb.Append(string.Format(htmlFormat, kvp.Value.Substring(0, 1), kvp.Key));
                }
            }
            return sb.ToString();
        }



        /// <summary>
        /// 添加在线人数
        /// </summary>
        public static void AddOnline()
        {
            // Application.Lock makes the read, add and write a single step, so two requests cannot
            // overwrite each other's count.
            HttpContext.Current.Application.Lock();
            HttpContext.Current.Application[user_visit_count] = (int)HttpContext.Current.Application[user_visit_count] + 1;
            HttpContext.Current.Application.UnLock();
        }


        /// <summary>
        /// 减少在线人数
        /// </summary>
        public static void DelOnline()
        {
            HttpContext.Current.Application.Lock();
            HttpContext.Current.Application[user_visit_count] = (int)HttpContext.Current.Application[user_visit_count] - 1;
            HttpContext.Current.Application.UnLock();
        }

        /// <summary>
        /// 重新赋值人数
        /// </summary>
        public static void ReSetOnline()
        {
            //应用程序结束(Application_End)时没有当前请求
            if (HttpContext.Current != null) HttpContext.Current.Application[user_visit_count] = 0;
            // The online map is cleared even when there is no current request, because it lives in
            // a static field and not in Application state.
            lock (lockHelper) dicUserOnlines.Clear();
        }


        /// <summary>
        /// 删除该用户的在线信息
        /// </summary>
        public static void DelOnlineUser(string tUsername, string SessionID)
        {
            string tmpValue;
            lock (lockHelper)
            {
                if (dicUserOnlines.TryGetValue(tUsername, out tmpValue))
                {
                    // Substring(1) removes the one-character grade and leaves the session ID that
                    // ULogin stored.
                    if (tmpValue.Substring(1) == SessionID)
                    {
                        dicUserOnlines.Remove(tUsername);
                    }
                }
            }
        }



        /// <summary>
        /// 删除相同账户登录
        /// </summary>
        public static bool DelAnyOnlineUser()
        {
            // Returns true when this session's user is recorded as online under a different
            // session ID, meaning the same account signed in somewhere later. This session is then
            // signed out and its cookie cleared.
            string sessionName = "QuareNor_User";
            if (HttpContext.Current.Session[sessionName] != null)
            {
                string tUsername = HttpContext.Current.Session[sessionName].ToString();
                string tmpValue;
                if (dicUserOnlines.TryGetValue(tUsername, out tmpValue))
                {

                    if (tmpValue.Substring(1) != HttpContext.Current.Session.SessionID)
                    {
                        HttpContext.Current.Session.Remove(sessionName);
                        Utils.SetCookie("QuareNor_UserCode", "");
                        return true;
                    }
                }
            }
            return false;

        }

        #endregion


        #region 密码操作

        /// <summary>
        /// 修改密码
        /// </summary>
        public bool ModifyPass(string idOrMame, string oldPass, string newPass)
        {
            // Quote characters in any argument are refused, and so is a new password equal to the
            // old one. Both return false without an error message.
            if (idOrMame.Contains("'") || oldPass.Contains("'") || newPass.Contains("'"))
            {
                return false;
            }

            if (oldPass == newPass)
            {
                return false;
            }


            string tId = SqlHelper.StrFilter(idOrMame);
            string pOpass = Hasher(SqlHelper.StrFilter(oldPass));
            string pNpass = Hasher(SqlHelper.StrFilter(newPass));

            // The row is found by id or name together with the hash of the old password, so a
            // wrong old password gives no row and nothing is changed.
            string wStr = !Utils.IsNumeric(tId) ? "[" + UserConfig.GetFieldName("username") + "] = '" + tId + "' and " : "[" + UserConfig.GetFieldName("id") + "] = " + tId + " and ";
            string sqlText = "select top 1 [" + UserConfig.GetFieldName("username") + "] from [" + UserConfig.UsersTableName + "] where " + wStr + "[" + UserConfig.GetFieldName("password") + "] = '" + pOpass + "'";

            bool canDo = false;
            object Obj = DbConn.GetSingle(sqlText);
            if (Obj != null)
            {
                if (Obj.ToString() != "")
                {
                    // The update targets the user name read from the table, which also covers a
                    // caller that passed a numeric id.
                    sqlText = "update [" + UserConfig.UsersTableName + "] set  [" + UserConfig.GetFieldName("password") + "]='" + pNpass + "' where [" + UserConfig.GetFieldName("username") + "] = " + SqlHelper.FieldFilter(Obj.ToString());
                    canDo = DbConn.ExecuteSql(sqlText) > 0;
                }
            }
            return canDo;
        }




        /// <summary>
        /// 加密字符串
        /// </summary>
        public string Hasher(string hashText)
        {
            try
            {
                // UsersEncryptWay chooses the method: 0 is MD5, 1 is UserHasher, 2 is the remote
                // interface, and any other number is MD5. A value that is not a number makes
                // int.Parse throw, and the exception reaches the caller.
                switch (int.Parse(UserConfig.UsersEncryptWay))
                {
                    case 0:
                        return Encrypter.MD5(hashText);
                    case 1:
                        return UserHasher(hashText);
                    case 2:
                        // 接口地址后接编码后的明文，接口返回其密文
                        WebRequest wReq = WebRequest.Create(UserConfig.UsersEncryptInterface + HttpUtility.UrlEncode(hashText));
                        WebResponse wResp = wReq.GetResponse();
                        Stream s = wResp.GetResponseStream();
                        // The response is decoded with the system default encoding, so the hash
                        // text depends on the server's code page.
                        StreamReader sr = new StreamReader(s, Encoding.Default);
                        string hasher = sr.ReadToEnd();

                        s.Close();
                        sr.Close();
                        return hasher;
                    default:
                        return Encrypter.MD5(hashText);
                }

            }
            catch
            {
                // A failed hash is passed on: an empty one would match an empty stored password.
                throw;
            }
        }

        /// <summary>
        /// Used for mode 1. It currently gives the same result as mode 0.
        /// </summary>
        private string UserHasher(string hashText)
        {
            return Encrypter.MD5(hashText);
        }

        #endregion


        #region 邮箱验证

        /// <summary>
        /// 邮箱验证
        /// </summary>
        public bool Verify(string emailCode)
        {
            // The account is enabled, and the matched email code is overwritten with a timestamp
            // string, so the row no longer carries the code it was verified with.
            string strSql = "update " + UserConfig.UsersTableName + " set [" + UserConfig.GetFieldName("enable") + "]=1," + UserConfig.GetFieldName("email_code") + "='" + DateTime.Now.ToString("yyyyMMddhhmmssfff") + "' where " + UserConfig.GetFieldName("email_code") + "=" + SqlHelper.FieldFilter(emailCode);
            return DbConn.ExecuteSql(strSql) > 0;
        }


        #endregion



        /// <summary>
        /// 记录日志
        /// </summary>
        public void Logined(string idOrMame, string ipcode, string action)
        {
            string tId = SqlHelper.StrFilter(idOrMame);
            // The update below finds the user by id or name using the same numeric rule as the
            // login lookups.
            string andWhere = !Utils.IsNumeric(tId) ? "[" + UserConfig.GetFieldName("username") + "] = '" + tId + "'" : "[" + UserConfig.GetFieldName("id") + "] = " + tId;


            List<string> sqlList = new List<string>();

            //记录日志
            string sqlText = "insert into " + logTableName + "([username],[action],ipcode,logintime) values ('" + tId + "'," + SqlHelper.FieldFilter(action) + "," + SqlHelper.FieldFilter(ipcode) + ",'" + DateTime.Now.ToString() + "')";
            sqlList.Add(sqlText);
            sqlText = "update " + UserConfig.UsersTableName + " set  [" + UserConfig.GetFieldName("last_ip") + "]=" + SqlHelper.FieldFilter(ipcode) + ",[" + UserConfig.GetFieldName("login_time") + "]='" + DateTime.Now.ToString() + "' where " + andWhere;
            sqlList.Add(sqlText);

            string tran;
            // The log insert and the user update run in one transaction. The outcome text written
            // to tran is not used.
            DbConn.ExecuteSqlTran(sqlList, out tran);
        }







    }
}
