/*
 * Manages user accounts in the configured user table and tracks who is signed in. Queries are SQL
 * text built from UserConfig field names plus caller-supplied condition fragments, and DbHelper
 * runs them. Many methods take either an id or a user name and pick the column by whether the text
 * is numeric. Static state is set up on first use and shared by all requests: a dictionary from
 * user name to grade and session, a visit counter in the Application store, the user total and the
 * newest user name. ULogin serves all three login methods and fills the dictionary and session key
 * that Logout and DelAnyOnlineUser read.
 */
using System;
using System.Collections.Specialized;
using System.Security;
using System.Web;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using System.Collections.Generic;
using System.Text;
using QuareNor.Common;
using System.Data;
using System.Data.Common;
using QuareNor.Database.Common;
using QuareNor.Safe;
using QuareNor.Database.Common.Simple;

namespace QuareNor.Cms.Core
{
    /// <summary>
    /// 系统用户管理操作类
    /// </summary>
    public class BaseUser
    {
        #region 属性

        //存储当前在线用户数的Key
        const string user_visit_count = "user-visit-count";

        /// <summary>
        /// Login log rows go to this table. Its name is fixed once from the configured prefix, so a
        /// prefix change takes effect only when the application restarts.
        /// </summary>
        private static readonly string logTableName = SiteConfig.TablePrefix + "user_log";

        /// <summary>
        /// Guards dicUserOnlines, which maps each signed-in user name to its grade text followed
        /// directly by its session ID. Every add, remove and clear of that dictionary takes this
        /// lock, and so does the enumeration in GetOnlineFormat.
        /// </summary>
        private static object lockHelper = new object();

        /// <summary>
        /// 在线用户字典
        /// </summary>
        private static volatile Dictionary<string, string> dicUserOnlines = null;

        /// <summary>
        /// 假人数目
        /// </summary>
        public static readonly int fakeCount;

        /// <summary>
        /// 获得本站所有用户数(包括假人)
        /// </summary>
        public static int allCount;

        /// <summary>
        /// 最尾新进用户名
        /// </summary>
        public static string newUserName = string.Empty;

        /// <summary>
        /// 获得在线统计总数,在线用户数请用OnlineUserCount属性
        /// </summary>
        public static int onlineCount
        {
            get
            {
                // The count is unboxed from the Application store. The static constructor seeds it
                // as 0, and AddOnline and DelOnline change it. It counts visits, not the signed-in
                // names held in the dictionary.
                return (int)HttpContext.Current.Application[user_visit_count];
            }
        }
        /// <summary>
        /// 获得现在在线用户数 (是以登录次数为准)
        /// </summary>
        public static int onlineUserCount
        {
            get
            {
                // Holds one entry per user name, because ULogin removes any existing entry before
                // adding one. A second login of the same user from another session therefore does
                // not raise this count.
                return dicUserOnlines.Count;
            }
        }

        /// <summary>
        /// Runs once, on first use of BaseUser, and needs a live HttpContext at that moment because
        /// it writes to the Application store. It also runs two queries. An exception here makes
        /// every later use of the type fail with a TypeInitializationException.
        /// </summary>
        static BaseUser()
        {
            dicUserOnlines = new Dictionary<string, string>();
            // Every application start begins the visit counter at zero. The cast in onlineCount
            // relies on this key holding a boxed int.
            HttpContext.Current.Application[user_visit_count] = 0;

            // UsersFakeCount is either one number or a "min-max" range. For example, "5" gives 5.
            // "10-20" gives a random value from 10 to 19, because Random.Next excludes its upper
            // bound. "1-2-3" uses only the first two parts.
            string strFakeCount = UserConfig.UsersFakeCount;
            string[] arrFakeCount = strFakeCount.Split('-');
            // An empty setting splits into one empty part, which fails to parse and leaves
            // fakeCount at 0.
            if (arrFakeCount.Length == 1)
                int.TryParse(arrFakeCount[0], out fakeCount);
            else
            {
                Random random = new Random();
                int min = 0, max = 100;
                // int.TryParse writes 0 to its out argument when parsing fails, so the 0 and 100
                // defaults do not survive bad text. For example, "x-y" ends as Random.Next(0, 0),
                // which returns 0. A range whose first number is larger than the second makes
                // Random.Next throw inside the static constructor.
                int.TryParse(arrFakeCount[0], out min);
                int.TryParse(arrFakeCount[1], out max);
                fakeCount = random.Next(min, max);
            }

            // allCount starts as the current row count of the user table. After that, Add and
            // Delete adjust it in memory instead of counting the rows again.
            allCount = int.Parse(DbHelper.GetSingle("select count(1) from [" + UserConfig.UsersTableName + "]").ToString());//数据库要做数值转换

            //查找出本站最后注册的会员用户名
            object objNewUserName = DbHelper.GetSingle("select " + SqlHelper.GetTopStartCondition(1) + " [" + UserConfig.GetFieldName("username") + "] from [" + UserConfig.UsersTableName + "]  order by " + UserConfig.GetFieldName("id") + " desc" + SqlHelper.GetTopEndCondition(1));//数据库要做数值转换
            // The name comes from the row with the highest id. An empty table returns null, and
            // newUserName stays empty.
            if (objNewUserName != null)
            {
                newUserName = objNewUserName.ToString();
            }
        }
        #endregion

        #region 基本方法-是否存在判断
        /// <summary>
        /// 验证用户名是否存在
        /// </summary>
        public bool Exists(string userName)
        {
            // The FieldFilter result is placed straight after "=" with no quotes added here. The
            // StrFilter paths further down wrap their values in single quotes themselves.
            string strSql = "select " + SqlHelper.GetTopStartCondition(1) + " [" + UserConfig.GetFieldName("id") + "] from [" + UserConfig.UsersTableName + "] where " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName) + "" + SqlHelper.GetTopEndCondition(1);
            return DbHelper.Exists(strSql);
        }

        /// <summary>
        /// if Exist the Field where idValue FieldValue
        /// </summary>
        /// <param name="idValue">FieldValue</param>
        /// <returns></returns>
        public bool Exists(int idValue)
        {
            // idValue is an int, so it is concatenated as a bare number.
            string strSql = "select " + SqlHelper.GetTopStartCondition(1) + " [" + UserConfig.GetFieldName("id") + "] from [" + UserConfig.UsersTableName + "] where " + UserConfig.GetFieldName("id") + "=" + idValue + "" + SqlHelper.GetTopEndCondition(1);
            return DbHelper.Exists(strSql);
        }

        /// <summary>
        /// 验证邮箱号是否存在
        /// </summary>
        public bool ExistsByEmail(string email)
        {
            // The same one-row lookup as Exists(userName), but against the email column, with both
            // column names in brackets.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + SqlHelper.GetTopStartCondition(1) + " [" + UserConfig.GetFieldName("id") + "] from [" + UserConfig.UsersTableName + "]");
            strSql.Append(" where [" + UserConfig.GetFieldName("email") + "]=" + SqlHelper.FieldFilter(email) + "" + SqlHelper.GetTopEndCondition(1));
            return DbHelper.Exists(strSql.ToString());
        }
        #endregion

        #region  基本方法-增删改查
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="model">规范化的SqlEntityDictionary</param>
        public bool Add(BaseUserInfo model)
        {
            // User names that Utils.IsNumeric accepts are refused. GetDataRow, GetDictionary,
            // ULogin and the other id-or-name lookups treat numeric text as an id, so such a name
            // could never be found by name. For example, "12345" returns false before anything is
            // written.
            if (Utils.IsNumeric(model.GetField("username").ToString()))
                return false;

            if (BaseTable.Insert(UserConfig.UsersTableName, model.GetDictionary()))
            {
                // The in-memory totals change only after the insert succeeds. A failed insert
                // leaves newUserName and allCount untouched.
                newUserName = model.GetField("username").ToString();
                allCount++;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 更新一条数据 1
        /// </summary>
        public bool Update(int idValue, BaseUserInfo model)
        {
            // The condition is passed as an " and ..." fragment, the same shape the where-1=1
            // queries in this class take.
            return BaseTable.Update(UserConfig.UsersTableName, model.GetDictionary(), " and " + UserConfig.GetFieldName("id") + "=" + idValue);
        }

        /// <summary>
        /// 更新一条数据 2
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(string userName, BaseUserInfo model)
        {
            return BaseTable.Update(UserConfig.UsersTableName, model.GetDictionary(), " and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
        }

        /// <summary>
        /// 更新PassCode
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="newPassCode"></param>
        /// <returns></returns>
        public bool UpdatePassCode(string userName, string newPassCode)
        {
            // Numeric text selects by id and is inserted without quotes. Any other text selects by
            // user name through FieldFilter. The method returns true only when at least one row
            // changed, so an unknown user gives false.
            string condition = !Utils.IsNumeric(userName) ? "[" + UserConfig.GetFieldName("username") + "] = " + SqlHelper.FieldFilter(userName) : "[" + UserConfig.GetFieldName("id") + "] = " + userName;
            string sql = "update " + UserConfig.UsersTableName + " set " + UserConfig.GetFieldName("pass_code") + "=" + SqlHelper.FieldFilter(newPassCode) + " where " + condition;
            return DbHelper.ExecuteSql(sql) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int idValue)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [" + UserConfig.UsersTableName + "] ");
            strSql.Append(" where " + UserConfig.GetFieldName("id") + "=" + idValue + "");
            // allCount is decremented only when a row was actually removed. Deleting a missing id
            // leaves the total unchanged.
            if (DbHelper.ExecuteSql(strSql.ToString()) > 0)
            {
                allCount--;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Removes one login-log row by its id. Unlike the user-table queries, the id goes in as a
        /// parameter.
        /// </summary>
        public bool DeleteLog(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ");
            strSql.Append(logTableName);
            strSql.Append(" where [id]=@id");

            DbParameter[] param = new DbParameter[] {
                ParamHelper.MakeParam("@id",id)
            };

            return DbHelper.ExecuteSql(strSql.ToString(), param) > 0 ? true : false;
        }

        /// <summary>
        /// 取得指定节点流
        /// </summary>
        private static IDataReader GetReader(int topCount, string colNames, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // The "where 1=1" lets andWhereOrderBy be empty or begin with "and ...", and the
            // fragment may end with an order by clause. topCount goes to GetTopStartCondition,
            // placed before the column list, and to GetTopEndCondition, placed after the whole
            // condition. The caller owns the returned reader and disposes it.
            strSql.Append("select " + SqlHelper.GetTopStartCondition(topCount) + " " + colNames + " from " + UserConfig.UsersTableName + "  where 1=1 " + andWhereOrderBy + "" + SqlHelper.GetTopEndCondition(topCount));
            return DbHelper.GetDataReader(strSql.ToString());
        }

        /// <summary>
        /// 得到指定结果字段的最新符合逻辑条件指定字段的一条记录Object
        /// <param name="colName">要查询的表字段</param>
        /// <param name="andWhereOrderBy">SQL后续规则字符串过滤条件1</param>
        /// </summary>
        public static string GetObjectString(string colName, string andWhereOrderBy)
        {
            // Only the column name goes through StrFilter; the condition and the row-limit tail
            // are appended as given. A missing row gives null, which returns "". A database null
            // also ends as "", because DBNull.ToString returns an empty string.
            object obj = DbHelper.GetSingle(string.Format("select " + SqlHelper.GetTopStartCondition(1) + " [{0}] from [{1}] where 1=1 {2}", SqlHelper.StrFilter(colName), UserConfig.UsersTableName, andWhereOrderBy + SqlHelper.GetTopEndCondition(1)));
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 得到指定结果字段的最新符合逻辑条件指定字段的一条记录Array
        /// <param name="colNames">要查询的多个表字段,如:"id,age,name,sex",就返回四个,用逗号分隔,无空格</param>
        /// <param name="andWhereOrderBy">SQL后续规则字符串过滤条件1</param>
        /// </summary>
        public static string[] GetArray(string colNames, string andWhereOrderBy)
        {
            // The brackets are stripped only for reading values by name; the SQL still receives
            // colNames as written. For example, "[id],[name]" reads rs["id"] and rs["name"]. A
            // space after a comma would stay inside the name used for the read.
            string[] colArray = colNames.Replace("[", "").Replace("]", "").Split(',');//转换数组
            int length = colArray.Length;

            if (length == 0)
                return null;
            bool notNull = false;
            string[] arr = new string[length];//初始化容量

            using (IDataReader rs = GetReader(1, colNames, andWhereOrderBy))
            {
                if (rs != null)
                {
                    if (rs.Read())
                    {
                        notNull = true;
                        for (int i = 0; i < length; i++)//colArray.Length
                            arr[i] = rs[colArray[i]].ToString();
                    }
                    rs.Close();
                }
                // Null means no row matched. Otherwise the array follows the colNames order, with
                // one string per column.
                return notNull ? arr : null;
            }
        }
        /// <summary>
        /// 用户查找列表页 GetList 1
        /// <param name="andWhereOrderBy">SQL后续规则字符串过滤条件1</param>
        /// </summary>
        public DataTable GetList(string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + UserConfig.UsersTableName);
            // Only the exact empty string skips the where clause. A null fragment still adds "
            // where 1=1 ", and the null itself concatenates as nothing.
            if (andWhereOrderBy != "")
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }
        /// <summary>
        /// 用户查找列表页 GetList 2
        /// <param name="topCount">功能同SQL语句select top num1</param>
        /// <param name="andWhereOrderBy">SQL后续规则字符串过滤条件1</param>
        /// </summary>
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // Works like GetList 1 with a row limit. The end-of-statement limit is appended after
            // the optional condition, so it follows any order by that the caller included.
            strSql.Append("select " + SqlHelper.GetTopStartCondition(topCount) + " * from " + UserConfig.UsersTableName);
            if (andWhereOrderBy != "")
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            strSql.Append(SqlHelper.GetTopEndCondition(topCount));
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 取自定义SQL串的分页数据 GetList 3
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string strSql, string orderBy)
        {
            // strSql is the caller's complete select. Paging, ordering and the use of recordCount
            // are all left to SqlHelper.GetPagingString.
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql, orderBy));
        }

        /// <summary>
        /// 取条件SQL串的分页数据 GetList 4
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            // Builds the inner select from colNames and an optional " and ..." condition, then
            // wraps it for paging. orderBy is kept out of the inner select because the paging
            // helper receives it separately.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + colNames + " from " + UserConfig.UsersTableName);
            if (andWhere != "")
            {
                strSql.Append(" where 1=1 " + andWhere);
            }
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy));
        }

        /// <summary>
        /// 取符合条件的RecordCount
        /// </summary>
        /// <param name="andWhereOrderBy">SQL后续规则字符串过滤条件</param>
        public int GetCount(string andWhereOrderBy)
        {
            string sql = "select count(1) from [" + UserConfig.UsersTableName + "] where 1=1 " + andWhereOrderBy;//数据库要做数值转换
            object obj = DbHelper.GetSingle(sql);
            // A null scalar gives 0; otherwise the text is parsed as an int.
            return obj != null ? int.Parse(obj.ToString()) : 0;
        }

        /// <summary>
        /// 按编号或用户名得到符合逻辑条件的一条记录
        /// </summary>
        /// <param name="idOrMame">要获得的id值或用户名</param>
        public DataRow GetDataRow(string idOrMame)
        {
            // An empty key returns null without querying. Otherwise the filtered text decides the
            // column: "42" matches id = 42 without quotes, and "abc" matches username = 'abc'.
            // Only the first row is returned, and null when none matches.
            if (idOrMame != "")
            {
                string values = SqlHelper.StrFilter(idOrMame);
                string where = !Utils.IsNumeric(values) ? "[" + UserConfig.GetFieldName("username") + "] = '" + values + "'" : "[" + UserConfig.GetFieldName("id") + "] = " + values + "";
                string sql = "select " + SqlHelper.GetTopStartCondition(1) + " * from [" + UserConfig.UsersTableName + "] where " + where + SqlHelper.GetTopEndCondition(1);
                DataTable dt = DbHelper.GetDataTable(sql);
                if (dt.Rows.Count > 0)
                    return dt.Rows[0];
                else
                    return null;
            }
            else
                return null;
        }
        /// <summary>
        /// 按编号或用户名得到符合逻辑条件的指定列的一条指定资料
        /// </summary>
        /// <param name="idOrMame">要获得的id值或用户名</param>
        /// <param name="cloNames">要查询的列名,如:"[id],[username],[password],[name]",用逗号分隔,无空格都方括起来</param>
        public DataRow GetDataRow(string idOrMame, string cloNames)
        {
            // Same as the previous overload, except that cloNames is inserted unchanged as the
            // column list, so its brackets and spacing must already be valid SQL.
            if (idOrMame != "")
            {
                string values = SqlHelper.StrFilter(idOrMame);
                string where = !Utils.IsNumeric(values) ? "[" + UserConfig.GetFieldName("username") + "] = '" + values + "'" : "[" + UserConfig.GetFieldName("id") + "] = " + values + "";
                string sql = "select " + SqlHelper.GetTopStartCondition(1) + " " + cloNames + " from [" + UserConfig.UsersTableName + "] where " + where + SqlHelper.GetTopEndCondition(1);
                DataTable dt = DbHelper.GetDataTable(sql);
                if (dt.Rows.Count > 0)
                    return dt.Rows[0];
                else
                    return null;
            }
            else
                return null;
        }
        /// <summary>
        /// 按编号或用户名得到符合逻辑条件的指定列的一条StringDictionary
        /// </summary>
        /// <param name="idOrMame">要获得的id值或用户名</param>
        /// <param name="cloNames">要查询的列名,如:"[id],[username],[password],[name]",用逗号分隔,无空格都方括起来</param>
        public StringDictionary GetDictionary(string idOrMame, string cloNames)
        {
            StringDictionary stringDic = null;

            // colArray only supplies the number of columns to copy; the keys come from rs.GetName
            // in column order. StringDictionary stores keys in lower case and Add throws on a
            // duplicate, so listing a column twice fails here.
            string[] colArray = cloNames.Replace("[", "").Replace("]", "").Split(',');
            int length = colArray.Length;

            if (length == 0)
                return null;

            string values = SqlHelper.StrFilter(idOrMame);
            // Unlike GetDataRow, there is no empty-input check. "" is not numeric, so it becomes a
            // lookup for username = '', and the method returns null if no row comes back.
            string where = !Utils.IsNumeric(values) ? " and [" + UserConfig.GetFieldName("username") + "] = '" + values + "'" : " and [" + UserConfig.GetFieldName("id") + "] = " + values + "";
            using (IDataReader rs = GetReader(1, cloNames, where))
            {
                if (rs != null)
                {
                    if (rs.Read())
                    {
                        stringDic = new StringDictionary();
                        for (int i = 0; i < length; i++)//colArray.Length
                            stringDic.Add(rs.GetName(i), rs[i].ToString());
                    }
                    rs.Close();
                }
                // The dictionary is created only when a row was read, so null means no match.
                return stringDic;
            }
        }
        #endregion

        #region 用户的日志记录-列表及数目

        /// <summary>
        /// 取分页数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetLogList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // The same paging pattern as GetList 4, run against the login-log table.
            strSql.Append("select " + colNames + " from " + logTableName);
            if (andWhere != "")
            {
                strSql.Append(" where 1=1 " + andWhere);
            }
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy));
        }

        /// <summary>
        /// 取符合条件的RecordCount
        /// </summary>
        /// <param name="andWhereOrderBy"></param>
        /// <returns></returns>
        public int GetLogCount(string andWhereOrderBy)
        {
            string sql = "select count(1) from [" + logTableName + "] where 1=1 " + andWhereOrderBy;//数据库要做数值转换
            object obj = DbHelper.GetSingle(sql);
            // No scalar means no count, which is reported as 0.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        #endregion

        #region 获取指定信息的静态方法
        /// <summary>
        /// 取UserId
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public static int GetOnlineUserId(string userName)
        {
            // Returns 0 when the user is not found: GetObjectString gives "", and int.TryParse
            // then yields 0.
            string idtemp = GetObjectString(UserConfig.GetFieldName("id"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
            int result = 0;
            int.TryParse(idtemp, out result);
            return result;
        }
        /// <summary>
        /// 根据登录昵称得到用户昵称
        /// </summary>
        /// <param name="userNames">登录昵称</param>
        public static string GetUserNickname(string userName)
        {
            // Falls back to the login name when the nickname is empty or the user does not exist.
            string temp = GetObjectString(UserConfig.GetFieldName("nickname"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
            return temp != "" ? temp : userName;
        }
        /// <summary>
        /// 根据用户Id得到显示昵称
        /// </summary>
        /// <param name="userNames">用户Id</param>
        /// <returns></returns>
        public static string GetUserNickname(int userId)
        {
            // The column order fixes the array order: ss[0] is the nickname and ss[1] is the user
            // name. For example, an empty nickname with the name "abc" returns "abc", and no row
            // for id 7 returns "7".
            string cName = UserConfig.GetFieldName("nickname") + "," + UserConfig.GetFieldName("username");
            string[] ss = BaseUser.GetArray(cName, "and " + UserConfig.GetFieldName("id") + "=" + userId);
            if (ss != null)
            {
                if (ss[0] != "")
                {
                    return ss[0];
                }
                return ss[1];
            }
            return userId.ToString();
        }
        #endregion

        #region 用户事件
        /// <summary>
        /// 获取所有在线用户
        /// </summary>
        public static string GetOnlineFormat(string htmlFormat)
        {
            // Each entry formats htmlFormat with {0} as the first character of the stored value,
            // which is the start of the grade text, and {1} as the user name. For example, an
            // entry valued "3" followed by a session ID gives {0} = "3". The lock stops ULogin or
            // a logout from changing the dictionary during the enumeration, which would otherwise
            // throw.
            StringBuilder strHtml = new StringBuilder();
            lock (lockHelper)
            {
                foreach (var q in dicUserOnlines)
                    strHtml.Append(string.Format(htmlFormat, q.Value.Substring(0, 1), q.Key));
            }
            return strHtml.ToString();
        }

        /// <summary>
        /// 自已访客数+1
        /// </summary>
        public static void AddOnline()
        {
            // Application.Lock makes the read, add and write one step across concurrent requests.
            // Without it, two requests could read the same value and one increment would be lost.
            HttpContext.Current.Application.Lock();
            HttpContext.Current.Application[user_visit_count] = (int)HttpContext.Current.Application[user_visit_count] + 1;
            HttpContext.Current.Application.UnLock();
        }

        /// <summary>
        /// 自已访客数-1
        /// </summary>
        public static void DelOnline()
        {
            HttpContext.Current.Application.Lock();
            HttpContext.Current.Application[user_visit_count] = (int)HttpContext.Current.Application[user_visit_count] - 1;
            HttpContext.Current.Application.UnLock();
        }

        /// <summary>
        /// 重置注销所有用户
        /// </summary>
        public static void ReSetOnline()
        {
            // After the clear, no session has a dictionary entry, so DelAnyOnlineUser returns
            // false for every session until its user logs in again.
            HttpContext.Current.Application[user_visit_count] = 0;
            lock (lockHelper)
            {
                dicUserOnlines.Clear();
            }
        }

        /// <summary>
        /// 删除一个在线用户
        /// </summary>
        public static void DelOnlineUser(string tUsername, string SessionID)
        {
            string tempVal;
            lock (lockHelper)
            {
                // The entry is removed only when its session part, everything after the first
                // character, equals SessionID. Logging out an older session therefore does not
                // drop a newer login of the same user that replaced it.
                if (dicUserOnlines.TryGetValue(tUsername, out tempVal))
                {
                    if (tempVal.Substring(1) == SessionID)
                    {
                        dicUserOnlines.Remove(tUsername);
                    }
                }
            }
        }

        /// <summary>
        /// 在退出时,删除任意登录记录
        /// </summary>
        /// <returns>是否有之前的用户登录,如果有之前的用户登录,请退出</returns>
        public static bool DelAnyOnlineUser()
        {
            // This is the same session key that ULogin sets and Logout clears. If the dictionary
            // entry for this session's user carries a different session ID, that user has since
            // logged in elsewhere; this session's key and user-code cookie are cleared and the
            // method returns true. A missing entry, or one for this session, returns false and
            // changes nothing.
            string strKey = "QuareNor.SessionUser";
            if (HttpContext.Current.Session[strKey] != null)
            {
                string tUsername = HttpContext.Current.Session[strKey].ToString();
                string tempVal;
                if (dicUserOnlines.TryGetValue(tUsername, out tempVal))
                {
                    if (tempVal.Substring(1) != HttpContext.Current.Session.SessionID)
                    {
                        HttpContext.Current.Session.Remove(strKey);
                        Utils.SetCookie("QuareNor.CookieUserCode", "");
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 验证用户登录
        /// </summary>    
        private bool ULogin(string idOrMame, string passValue, string passColName, out string error)
        {
            // Shared login check for password, pass code and OAuth source; passColName names the
            // column compared with passValue. The order of the checks decides which error is
            // reported: a quote in either value, then a blank value, then the locked list, then no
            // matching row, then an account that is not enabled.
            error = string.Empty;
            if (idOrMame.Contains("'") || passValue.Contains("'"))
            {
                error = "对不起,请不要包含特殊字符！";
                return false;
            }

            if (idOrMame.Trim() == "" || passValue.Trim() == "")
            {
                error = "用户名或密码为空！";
                return false;
            }
            string values = SqlHelper.StrFilter(idOrMame);
            // The locked list is comma-separated, and wrapping both sides in commas matches whole
            // entries only. For example, "ab,cd" becomes ",ab,cd,", which contains ",cd," but not
            // ",c,". The filtered login text is compared, so the list can name either an id or a
            // user name.
            if (("," + UserConfig.UsersLockeds + ",").Contains("," + values + ","))
            {
                error = "对不起，因为某种原因,您的帐号已被锁定！";
                return false;
            }

            // The fragment ends in " and " because the GetReader call below appends passColName =
            // value straight after it.
            string tWhere = !Utils.IsNumeric(values) ? " and [" + UserConfig.GetFieldName("username") + "] = '" + values + "' and " : " and [" + UserConfig.GetFieldName("id") + "] = " + values + " and ";

            string tId = "";
            string tUsername = "";
            string tgrade = "";
            string tEnable = "";
            bool isOk = false;

            using (IDataReader rs = GetReader(1, UserConfig.GetFieldName("id") + "," + UserConfig.GetFieldName("username") + "," + UserConfig.GetFieldName("enable") + "," + UserConfig.GetFieldName("grade"), tWhere + passColName + "=" + SqlHelper.FieldFilter(passValue)))
            {
                if (rs != null)
                {
                    if (rs.Read())
                    {
                        tId = rs[UserConfig.GetFieldName("id")].ToString();
                        tUsername = rs[UserConfig.GetFieldName("username")].ToString(); ;
                        tgrade = rs[UserConfig.GetFieldName("grade")].ToString();
                        tEnable = rs[UserConfig.GetFieldName("enable")].ToString();
                        isOk = true;
                    }
                    rs.Close();
                }

                if (!isOk)
                {
                    error = "对不起，您未能登录，请检查是否存在此用户,或者密码是否正确";
                    return false;
                }

                //是否 0需要审核1不需要 
                if (tEnable == "" || tEnable == "0")
                {
                    // An enable column that is empty or "0" blocks the login even when the
                    // credentials are correct. Any other value passes.
                    error = "对不起，您的帐号未审核！";
                    return false;
                }

                // The lockTaken form of Monitor.Enter releases the lock only if it was really
                // acquired, even when an exception occurs. The old entry is removed first because
                // Dictionary.Add throws on an existing key. The new value is the grade text
                // followed directly by this session's ID, which DelOnlineUser and DelAnyOnlineUser
                // split after the first character.
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockHelper, ref lockTaken);
                    if (dicUserOnlines.ContainsKey(tUsername))
                    {
                        dicUserOnlines.Remove(tUsername);
                    }
                    dicUserOnlines.Add(tUsername, tgrade + HttpContext.Current.Session.SessionID);
                }
                finally
                {
                    if (lockTaken) System.Threading.Monitor.Exit(lockHelper);
                }

                // Any earlier user name in this session is replaced, so one session holds one
                // signed-in user.
                string strKey = "QuareNor.SessionUser";
                if (HttpContext.Current.Session[strKey] != null)
                {
                    HttpContext.Current.Session.Remove(strKey);
                }

                HttpContext.Current.Session.Add(strKey, tUsername);//单用户只保存用户对应的一个值          
            }

            return true;
        }

        /// <summary>
        /// 用户使用OAuth2.0登录验证
        /// </summary>
        public bool LoginOauth(string idOrMame, string loginedfrom, out string err)
        {
            // The OAuth source value is compared as given against the loginedfrom column, with no
            // hashing.
            return ULogin(idOrMame, loginedfrom, UserConfig.GetFieldName("loginedfrom"), out err);
        }

        /// <summary>
        /// 用户登录（用户名,md5密码,0）
        /// </summary>
        public bool Login(string idOrMame, string passWord, out string error)
        {
            // The password goes through StrFilter before hashing, and ModifyPass does the same.
            // Stored hashes therefore depend on that filter, and changing it would stop existing
            // passwords from matching.
            return ULogin(idOrMame, Hasher(SqlHelper.StrFilter(passWord)), UserConfig.GetFieldName("password"), out error);
        }

        /// <summary>
        /// 用户登录,修改passcode（用户编号,passcode密码,新密码,out）
        /// </summary>
        /// <returns></returns>
        public bool Login(string idOrMame, string passCode, string newPassCode, out string error)
        {
            // The new pass code is written only after the old one verifies. The update's row count
            // is ignored, so the method returns true once ULogin succeeds, even if the write
            // changed nothing.
            if (this.ULogin(idOrMame, passCode, UserConfig.GetFieldName("pass_code"), out error))
            {
                string values = SqlHelper.StrFilter(idOrMame);
                string where = !Utils.IsNumeric(values) ? "[" + UserConfig.GetFieldName("username") + "] = '" + values + "'" : "[" + UserConfig.GetFieldName("id") + "] = " + values + "";

                string sql = "update " + UserConfig.UsersTableName + " set " + UserConfig.GetFieldName("pass_code") + "=" + SqlHelper.FieldFilter(newPassCode) + " where " + where;
                DbHelper.ExecuteSql(sql);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 登出
        /// </summary>
        public void Logout()
        {
            // Reads the key that ULogin fills; nothing happens when no user is signed in on this
            // session. The dictionary entry is removed only if it belongs to this session, then
            // the cookie and the session key are cleared.
            string strKey = "QuareNor.SessionUser";
            if (HttpContext.Current.Session[strKey] != null)
            {
                string tUsername = SqlHelper.StrFilter(HttpContext.Current.Session[strKey].ToString());
                DelOnlineUser(tUsername, HttpContext.Current.Session.SessionID);
                Utils.SetCookie("QuareNor.CookieUserCode", "");
                HttpContext.Current.Session.Remove(strKey);
            }
        }
        #endregion

        #region 更新用户诸项属性
        /// <summary>
        /// 修改用户密码
        /// </summary>
        public bool ModifyPass(string idOrMame, string oldPass, string newPass)
        {
            // A quote in any input, or an unchanged password, returns false before any query. The
            // user is then found by id or name together with the hash of the old password.
            if (idOrMame.Contains("'") || oldPass.Contains("'") || newPass.Contains("'"))
            {
                return false;
            }
            if (oldPass == newPass)
            {
                return false;
            }
            string values = SqlHelper.StrFilter(idOrMame);
            string Md5OldPass = Hasher(SqlHelper.StrFilter(oldPass)), Md5NewPass = Hasher(SqlHelper.StrFilter(newPass));

            string tWhere = !Utils.IsNumeric(values) ? "[" + UserConfig.GetFieldName("username") + "] = '" + values + "' and " : "[" + UserConfig.GetFieldName("id") + "] = " + values + " and ";
            string sql = "select " + SqlHelper.GetTopStartCondition(1) + " [" + UserConfig.GetFieldName("username") + "] from [" + UserConfig.UsersTableName + "] where " + tWhere + "[" + UserConfig.GetFieldName("password") + "] = '" + Md5OldPass + "'" + SqlHelper.GetTopEndCondition(1);
            bool flag = false;
            object obj = DbHelper.GetSingle(sql); //如果记录不存在,则返回null
            if ((obj != null) && (obj.ToString() != ""))
            {
                // The update targets the user name read back by the select, so a login given as a
                // numeric id still updates the matching row. False means the old password did not
                // match or no row was updated.
                sql = "update [" + UserConfig.UsersTableName + "] set  [" + UserConfig.GetFieldName("password") + "]='" + Md5NewPass + "' where [" + UserConfig.GetFieldName("username") + "] = '" + obj.ToString() + "'";
                flag = DbHelper.ExecuteSql(sql) > 0;
            }
            return flag;
        }
        #endregion

        #region 用户密码编码,验证方法
        /// <summary>
        /// 用户密码编码
        /// </summary>
        public string Hasher(string hashText)
        {
            try
            {
                // UsersEncryptWay chooses the scheme: 0 is MD5 through Encrypter, 1 is
                // CustomHasher, 2 is a remote interface, and any other number falls back to MD5.
                // Non-numeric configuration makes int.Parse throw, and that exception reaches the
                // caller.
                switch (int.Parse(UserConfig.UsersEncryptWay))
                {
                    case 0:
                        return Encrypter.MD5(hashText);
                    case 1:
                        return CustomHasher(hashText);
                    case 2:
                        // 接口地址后接编码后的明文，接口返回其密文
                        System.Net.WebRequest request = System.Net.WebRequest.Create(UserConfig.UsersEncryptInterface + HttpUtility.UrlEncode(hashText));
                        // The whole response body is read with Encoding.Default and returned
                        // unchanged, so any surrounding whitespace or line break becomes part of
                        // the hash. Network or HTTP errors throw and are passed on to the caller.
                        System.Net.WebResponse response = request.GetResponse();
                        System.IO.Stream resStream = response.GetResponseStream();
                        System.IO.StreamReader sr = new System.IO.StreamReader(resStream, Encoding.Default);
                        string result = sr.ReadToEnd();
                        resStream.Close();
                        sr.Close();
                        return result;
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
        /// 实现自定义Hasher的编码方式
        /// </summary>
        /// <param name="hashText"></param>
        /// <returns></returns>
        private string CustomHasher(string hashText)
        {
            // Option 1 produces the same MD5 as option 0, so switching between the two keeps
            // existing hashes valid.
            return Encrypter.MD5(hashText);
        }

        /// <summary>
        /// 通过email验证
        /// </summary>
        public bool Verify(string emailCode)
        {
            // A matching row is enabled, and its email code is overwritten with a timestamp. A
            // second call with the same code then normally matches nothing and returns false.
            string sql = "update " + UserConfig.UsersTableName + " set [" + UserConfig.GetFieldName("enable") + "]=1," + UserConfig.GetFieldName("email_code") + "='" + System.DateTime.Now.ToString("yyyyMMddhhmmssfff") + "' where " + UserConfig.GetFieldName("email_code") + "=" + SqlHelper.FieldFilter(emailCode);

            return DbHelper.ExecuteSql(sql) > 0 ? true : false;
        }

        /// <summary>
        /// 用户登录（定义 ： 用户名，登录时间，客户端裸奔IP）
        /// </summary>
        public void Logined(string idOrMame, string ipcode, string action)
        {
            // Both statements go to ExecuteSqlTran together: the log row, and the user's last IP
            // and login time. The log stores the filtered login text in its username column, so a
            // login by numeric id is logged under the id. Each statement reads DateTime.Now
            // separately, so the two times may differ slightly.
            string values = SqlHelper.StrFilter(idOrMame);
            string where = !Utils.IsNumeric(values) ? "[" + UserConfig.GetFieldName("username") + "] = '" + values + "'" : "[" + UserConfig.GetFieldName("id") + "] = " + values + "";
            List<string> cmdList = new List<string>();
            string sql = "insert into " + logTableName + "([username],[action],ipcode,logintime) values ('" + values + "'," + SqlHelper.FieldFilter(action) + "," + SqlHelper.FieldFilter(ipcode) + ",'" + DateTime.Now.ToString("yy-MM-dd HH:mm:ss") + "')";
            cmdList.Add(sql);
            sql = "update " + UserConfig.UsersTableName + " set  [" + UserConfig.GetFieldName("last_ip") + "]=" + SqlHelper.FieldFilter(ipcode) + ",[" + UserConfig.GetFieldName("login_time") + "]='" + System.DateTime.Now.ToString("yy-MM-dd HH:mm:ss") + "' where " + where;
            cmdList.Add(sql);
            DbHelper.ExecuteSqlTran(cmdList);
        }
        #endregion
    }
}
