/*
 * Serves user accounts as static methods over one shared DAL.User instance, and reads online
 * statistics from static members of DAL.User and DAL.IUser. Most methods forward their arguments
 * unchanged. GetObjectString builds a lookup condition from either an id or a user name, and
 * Logined uses it to resolve a name to an id. CpuMaxOnline compares the online counters with the
 * peak stored in Sys.Info and saves a new peak through Sys.UpdateMaxOnline. The online-session
 * methods need a current HTTP request wherever they read the session id.
 */
using System;
using System.Data;
using System.Web;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.BLL
{
    public class User
    {
        /// <summary>
        /// One static data-layer instance is shared by all calls, including those made from the
        /// instance methods Verify and Logined.
        /// </summary>
        protected static readonly DAL.User idal = new DAL.User();

        /// <summary>
        /// 字段名是否存在
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static bool ExistsField(string fieldName)
        {
            return idal.ExistsField(fieldName);
        }

        /// <summary>
        /// 字符串转换对象
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static object ConvertToObject(string fieldName, string str)
        {
            // The field's type comes from the data layer, and Tables.ConvertToObject converts the
            // string to that type.
            return Tables.ConvertToObject(idal.GetFieldType(fieldName), str);
        }

        // 从数据库获取的用户统计信息
        public static int fakeCount { get { return DAL.User.fakeCount; } }
        /// <summary>
        /// These counters are read live on every access. onlineCount comes from DAL.IUser while the
        /// others come from DAL.User, and onlineUserCount maps to userCount.
        /// </summary>
        public static int onlineCount { get { return DAL.IUser.onlineCount; } }
        public static int onlineUserCount { get { return DAL.User.userCount; } }
        public static int allCount { get { return DAL.User.allCount; } }
        public static string newUserName { get { return DAL.User.newUserName; } }

        /// <summary>
        /// 检查用户名是否存在
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns></returns>
        public static bool Exists(string userName)
        {
            return idal.Exists(userName);
        }
        public static bool Exists(int userid)
        {
            return idal.Exists(userid);
        }
        /// <summary>
        /// 检查邮箱是否已经被使用
        /// </summary>
        /// <returns></returns>
        public static bool ExistsByEmail(string email)
        {
            return idal.ExistsByEmail(email);
        }

        /// <summary>
        /// 增加用户
        /// </summary>
        /// <returns></returns>
        public static bool Add(UserInfo model)
        {
            return idal.Add(model);
        }

        /// <summary>
        /// 修改用户，按 id
        /// </summary>
        /// <returns></returns>
        public static bool Update(int idValue, UserInfo model)
        {
            return idal.Update(idValue, model);
        }

        /// <summary>
        /// 修改用户，按 userName
        /// </summary>
        /// <returns></returns>
        public static bool Update(string userName, UserInfo model)
        {
            return idal.Update(userName, model);
        }
        
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="newPassCode"></param>
        /// <returns></returns>
        public static bool UpdatePassCode(string userName, string newPassCode)
        {
            return idal.UpdatePassCode(userName, newPassCode);
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <returns></returns>
        public static bool Delete(int idValue)
        {
            return idal.Delete(idValue);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="idOrMame"></param>
        /// <param name="colname"></param>
        /// <returns></returns>
        public static string GetObjectString(string idOrMame, string colname)
        {
            // The value is filtered once up front so that the numeric branch below also uses the
            // filtered value.
            idOrMame = StringHelper.SqlFilter(idOrMame);

            // Column names come from WebConfig.GetUserField. For example, "42" is numeric and
            // gives " and [id column] = 42", while "admin" gives " and [username column] =
            // 'admin'" with the value filtered a second time.
            string colMame = (!QuareNor.Common.Utils.IsNumeric(idOrMame))
                ? " and [" + WebConfig.GetUserField("username") + "] = '" + StringHelper.SqlFilter(idOrMame) + "'"
                : " and [" + WebConfig.GetUserField("id") + "] = " + idOrMame;

            return idal.GetObjectString(colname, colMame);
        }

        /// <summary>
        /// 验证注册
        /// </summary>
        /// <param name="emailCode"></param>
        /// <returns></returns>
        public bool Verify(string emailCode)
        {
            return idal.Verify(emailCode);
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="andWhere"></param>
        /// <returns></returns>
        public static DataTable GetList(string andWhere)
        {
            return idal.GetList(andWhere);
        }

        // 新会员列表
        public static DataTable GetList(int topCount, string andWhere)
        {
            return idal.GetList(topCount, andWhere);
        }

        // 管理员管理
        public static DataTable GetList(int pageSize, int currPage, string andWhere, string columns, out int recordCount)
        {
            // The total is counted with the same andWhere in a separate query before the page is
            // fetched; idal.GetList takes columns before andWhere.
            recordCount = idal.GetCount(andWhere);
            return idal.GetList(pageSize, currPage, columns, andWhere);
        }
        public static int GetCount(string andWhere)
        {
            return idal.GetCount(andWhere);
        }
        
        /// <summary>
        /// 把dt里面的用户信息取出
        /// </summary>
        /// <param name="idOrMame"></param>
        /// <returns></returns>
        public static DataRow GetUserDataRow(string idOrMame)
        {
            return idal.GetUserDataRow(idOrMame);
        }

        /// <summary>
        /// 登陆
        /// </summary>
        /// <returns></returns>
        public static bool Login(string name, string pass, out string err)
        {
            return idal.Login(name, pass, out err);
        }
        public static bool Login(string name, string passCode, string newPassCode, out string err)
        {
            return idal.Login(name, passCode, newPassCode, out err);
        }
        
        /// <summary>
        /// Unlike most members here, this is an instance method; it resolves idOrMame to an id
        /// before recording the login.
        /// </summary>
        public void Logined(string idOrMame)
        {
            int userId;
            // If the lookup returns nothing numeric, TryParse leaves userId at 0, and Logined is
            // still called with 0.
            int.TryParse(GetObjectString(idOrMame, WebConfig.GetUserField("id")), out userId);
            idal.Logined(userId);
        }

        /// <summary>
        /// 登出
        /// </summary>
        public static void Logout()
        {
            idal.Logout();
        }


        #region 用户在线

        /// <summary>
        /// 统计在线会员数，访问量大要求高的网站请关闭统计后用其他统计程序的数据
        /// </summary>
        public static void CpuMaxOnline()
        {
            // For example, 10 online plus 5 fake makes 15; against a stored peak of 12, the peak
            // becomes 15 with the current time and is saved. A count equal to the peak leaves it
            // unchanged.
            int all = onlineCount + fakeCount;
            if (all > Sys.Info.max_online_count)
            {
                Sys.Info.max_online_count = all;
                Sys.Info.max_online_time = DateTime.Now;
                Sys.UpdateMaxOnline();
            }
        }

        public static DataTable GetOnlineUsers()
        { 
            return idal.GetOnlineUsers(); 
        }

        /// <summary>
        /// 删除在线用户
        /// </summary>
        /// <param name="username"></param>
        public static void DelOnlineUser(string username)
        { 
            idal.DelOnlineUser(username); 
        }
        public static void DelOnlineUser() 
        {
            // Uses the current request's session id, so this must run inside a request with
            // session state; HttpContext.Current is null otherwise.
            idal.DeleteOnline(HttpContext.Current.Session.SessionID); 
        }
        public static void ReSetOnlineUser() 
        { 
            // This is the same data-layer call as DelOnlineUser(), with null in place of a session
            // id.
            idal.DeleteOnline(null); 
        }
        /// <summary>
        /// These three methods only touch counters kept as static members of DAL.IUser.
        /// </summary>
        public static void AddOnline() 
        {
            DAL.IUser.AddOnline(); 
        }
        public static void DelOnline() 
        {
            DAL.IUser.DelOnline(); 
        }
        public static void ReSetOnline() 
        { 
            DAL.IUser.ReSetOnline(); 
        }
        #endregion

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="idOrMame"></param>
        /// <param name="oldPass"></param>
        /// <param name="newPass"></param>
        /// <returns></returns>
        public static bool ModifyPass(string idOrMame, string oldPass, string newPass)
        {
            return idal.ModifyPass(idOrMame, oldPass, newPass);
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="hashText"></param>
        /// <returns></returns>
        public static string Hasher(string hashText)
        {
            return idal.Hasher(hashText);
        }

    }
}
