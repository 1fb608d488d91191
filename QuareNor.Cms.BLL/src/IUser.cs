/*
 * Business layer for site members and online sessions. Online statistics, session maintenance and
 * single-value lookups are static and read or call DAL.IUser directly, while account, log and
 * login operations go through the idal instance. Lookups never hardcode member column names: each
 * one is resolved through UserConfig.GetFieldName, so the member table's layout comes from
 * configuration. CpuMaxOnline links the live counters to Sys.Info and updates the stored peak
 * whenever the current total is higher.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Collections.Specialized;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 自定义用户辅助
    /// </summary>
    public class IUser
    {
        /// <summary>
        /// Protected so that derived classes share the same data access object; the static members
        /// never use it.
        /// </summary>
        protected readonly DAL.IUser idal = new QuareNor.Cms.DAL.IUser();

        /// <summary>
        /// 虚拟在线
        /// </summary>
        public static int fakeCount
        {
            get
            {
                // This property and the counters below are read from DAL.IUser on every access and
                // are not cached in this class.
                return DAL.IUser.fakeCount;
            }
        }

        /// <summary>
        /// 在线数目
        /// </summary>
        public static int onlineCount
        {
            get
            {
                return DAL.IUser.onlineCount;
            }
        }

        /// <summary>
        /// 登录会员数目
        /// </summary>
        public static int onlineUserCount
        {
            get
            {
                return DAL.IUser.onlineUserCount;
            }
        }

        /// <summary>
        /// 会员总数
        /// </summary>
        public static int allCount
        {
            get
            {
                return DAL.IUser.allCount;
            }
        }

        /// <summary>
        /// 新会员名
        /// </summary>
        public static string newUserName
        {
            get
            {
                return DAL.IUser.newUserName; 
            }
        }

        /// <summary>
        /// 保存最大在线人数
        /// </summary>
        public static void CpuMaxOnline()
        {
            // Fake sessions count toward the peak, so the compared total is the live count plus
            // fakeCount. With 40 online and 15 fake, 55 replaces a stored peak of 50; an equal or
            // lower total changes nothing.
            int tempCount = onlineCount + fakeCount;
            if (tempCount > Sys.Info.max_online_count)
            {
                // Both Sys.Info fields are set before Sys.UpdateMaxOnline runs, so the saved
                // record holds the new count and the current time.
                Sys.Info.max_online_count = tempCount;
                Sys.Info.max_online_time = DateTime.Now;
                Sys.UpdateMaxOnline();
            }
        }

        /// <summary>
        /// 在线（人数/会员数）
        /// </summary>
        public static string GetOnlineFormat(string htmlFormat)
        {
            return DAL.IUser.GetOnlineFormat(htmlFormat);
        }

        /// <summary>
        /// 插入一个在线会话
        /// </summary>
        public static void AddOnline()
        {
            DAL.IUser.AddOnline();
        }

        /// <summary>
        /// 清理一个在线会话,自动调调用
        /// </summary>
        public static void DelOnline()
        {
            DAL.IUser.DelOnline();
        }

        /// <summary>
        /// 清理过期在线会话
        /// </summary>
        public static void ReSetOnline()
        {
            DAL.IUser.ReSetOnline();
        }

        /// <summary>
        /// 踢出会员
        /// </summary>
        public static void DelOnlineUser(string tUsername, string SessionID)
        {
            DAL.IUser.DelOnlineUser(tUsername, SessionID);
        }

        /// <summary>
        /// 踢出任意会员
        /// </summary>
        public static bool DelAnyOnlineUser()
        {
            return DAL.IUser.DelAnyOnlineUser();
        }

        /// <summary>
        /// 查找当前会员的Id值
        /// </summary>
        /// <param name="userName">会员名</param>
        public static int GetOnlineUserId(string userName)
        {
            // Both the id and username column names come from UserConfig, and the name goes
            // through SqlHelper.FieldFilter. TryParse leaves 0 when no member matches or the value
            // is not a number.
            string v = DAL.IUser.GetObjectString(UserConfig.GetFieldName("id"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
            int i = 0;
            int.TryParse(v, out i); return i;
        }

        /// <summary>
        /// 查找当前会员昵称（无对应昵称时输出会员名）
        /// </summary>
        /// <param name="userName">会员名</param>
        public static string GetUserNickname(string userName)
        {
            string v = DAL.IUser.GetObjectString(UserConfig.GetFieldName("nickname"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
            // An empty result, whether from a missing member or a blank nickname, falls back to
            // the name that was passed in.
            return v != "" ? v : userName;
        }

        /// <summary>
        /// 查找当前会员昵称（无对应昵称时输出会员名、无对应会员名时输出Id值）
        /// </summary>
        /// <param name="userId">会员Id</param>
        public static string GetUserNickname(int userId)
        {
            // Column order matters: arr[0] holds the nickname and arr[1] the username, which the
            // checks below depend on.
            string colNames = UserConfig.GetFieldName("nickname") + "," + UserConfig.GetFieldName("username");
            string[] arr = DAL.IUser.GetArray(colNames, "and " + UserConfig.GetFieldName("id") + "=" + userId);
            // A null array means no member has this id, so the id itself is shown. For id 8 with a
            // blank nickname and username "abc", the result is "abc".
            if (arr != null)
            {
                if (arr[0] != "")
                {
                    return arr[0];
                }
                else return arr[1];
            }
            else return userId.ToString();
        }

        /// <summary>
        /// 判断用户是否存在
        /// </summary>
        /// <param name="userName">会员名</param>
        public bool Exists(string userName)
        {
            return this.idal.Exists(userName);
        }

        /// <summary>
        /// 判断用户是否存在
        /// </summary>
        /// <param name="userid">会员Id</param>
        public bool Exists(int userid)
        {
            return this.idal.Exists(userid);
        }

        /// <summary>
        /// 判断用户邮箱是否存在
        /// </summary>
        /// <param name="email">用户邮箱</param>
        /// <returns></returns>
        public bool ExistsByEmail(string email)
        {
            return this.idal.ExistsByEmail(email);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(QuareNor.Cms.Model.IUserInfo model)
        {
            return this.idal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="idValue">会员id</param>
        public bool Update(int idValue, QuareNor.Cms.Model.IUserInfo model)
        {
            return this.idal.Update(idValue, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="userName">会员名</param>
        public bool Update(string userName, QuareNor.Cms.Model.IUserInfo model)
        {
            return this.idal.Update(userName, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="userName">会员名</param>
        /// <param name="newPassCode">加密后的新密码</param>
        public bool UpdatePassCode(string userName, string newPassCode)
        {
            return this.idal.UpdatePassCode(userName, newPassCode);
        }

        /// <summary>
        /// 删除一条数据（同时删除日志）
        /// </summary>
        /// <param name="idValue">会员id</param>
        public bool Delete(int idValue)
        {
            return this.idal.Delete(idValue);
        }

        /// <summary>
        /// 删除日志
        /// </summary>
        public bool DeleteLog(int id)
        {
            return this.idal.DeleteLog(id);
        }

        #region 静态获取

        /// <summary>
        /// 获取字符串
        /// </summary>
        /// <param name="colName">查询字段</param>
        /// <param name="andWhereOrderBy">附加条件查询</param>
        public static string GetObjectString(string colName, string andWhereOrderBy)
        {
            return DAL.IUser.GetObjectString(colName, andWhereOrderBy);
        }

        /// <summary>
        /// 获取字符串数组
        /// </summary>
        /// <param name="colNames">查询字段（不留空）</param>
        /// <param name="andWhereOrderBy">附加条件查询</param>
        public static string[] GetArray(string colNames, string andWhereOrderBy)
        {
            return DAL.IUser.GetArray(colNames, andWhereOrderBy);
        }

        /// <summary>
        /// 根据来源获取Id
        /// </summary>
        /// <param name="loginedfrom">来源</param>
        public int GetUserId(string loginedfrom)
        {
            // Unlike the other lookups here, the column name is wrapped in brackets, and the
            // source value goes through SqlHelper.FieldFilter. Utils.IsNumeric guards int.Parse,
            // so an unknown source that yields an empty string returns 0.
            string andWhereOrderBy = " and [" + UserConfig.GetFieldName("loginedfrom") + "] =" + SqlHelper.FieldFilter(loginedfrom);
            string str = DAL.IUser.GetObjectString(UserConfig.GetFieldName("id"), andWhereOrderBy);
            return Utils.IsNumeric(str) ? int.Parse(str) : 0;
        }

        #endregion

        #region 后台

        /// <summary>
        /// 后台获取多条或所有数据
        /// </summary>
        /// <param name="andWhereOrderBy">附加条件查询 如 and [id]=1,使用字段名称时请注意[]符合，附加order by</param>
        public DataTable GetList(string andWhereOrderBy)
        {
            return idal.GetList(andWhereOrderBy);
        }


        /// <summary>
        /// 获取多条数据
        /// </summary>
        /// <param name="topCount">查询条数</param>
        /// <param name="andWhereOrderBy">附加条件查询 如 and [id]=1,使用字段名称时请注意[]符合，附加order by</param>
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            return idal.GetList(topCount, andWhereOrderBy);
        }


        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="currPageCount">当前页</param>
        /// <param name="andWhere">附加条件，如[id]=1，不包含>=1的判断（and）</param>
        /// <param name="colNames">排序</param>
        /// <param name="orderBy">排序</param>
        /// <param name="recordCount">返回总记录数</param>
        public DataTable GetList(int pageSize, int currPageCount, string andWhere, string colNames, string orderBy, out int recordCount)
        {
            // The count runs first with the same andWhere and is handed to the list query, so
            // recordCount and the paging agree; colNames chooses the returned columns.
            recordCount = idal.GetCount(andWhere);
            return idal.GetList(pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }


        /// <summary>
        /// 获取数量
        /// </summary>
        public int GetCount(string andWhereOrderBy)
        {
            return idal.GetCount(andWhereOrderBy);
        }


        /// <summary>
        /// 获取当前会员信息
        /// </summary>
        public DataRow GetDataRow(string idOrMame)
        {
            return idal.GetDataRow(idOrMame);
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="idOrMame">会员id或用户名</param>
        /// <param name="cloNames">获取列名称</param>
        public DataRow GetDataRow(string idOrMame, string cloNames)
        {
            return idal.GetDataRow(idOrMame, cloNames);
        }

        /// <summary>
        /// 获取用户属性集合（condition不包含的值)
        /// </summary>
        /// <param name="idOrMame">会员id或用户名</param>
        /// <param name="cloNames">获取列名（condition的列不能为空）</param>
        public StringDictionary GetDictionary(string idOrMame, string cloNames)
        {
            return idal.GetDictionary(idOrMame, cloNames);
        }

        /// <summary>
        /// 后台获取改动日志
        /// </summary>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="currPageCount">当前页</param>
        /// <param name="action">动作（添、改、删）</param>
        /// <param name="orderBy">排序</param>
        /// <param name="recordCount">返回总记录数</param>
        public DataTable GetLogList(int pageSize, int currPageCount, string action, string orderBy, out int recordCount)
        {
            StringBuilder andWhere = new StringBuilder();
            // An empty action adds no filter and lists every log entry; otherwise only entries
            // with that action are counted and returned.
            if (action != "")
            {
                andWhere.Append(" and [action]=" + SqlHelper.FieldFilter(action));
            }
            // The count and the page query share one filter string, and every column is selected
            // for the page.
            recordCount = idal.GetLogCount(andWhere.ToString());
            return idal.GetLogList(pageSize, currPageCount, recordCount, "*", andWhere.ToString(), orderBy);
        }
        #endregion

        #region 用户登录及权限
        /// <summary>
        /// 第三方登陆
        /// </summary>
        /// <param name="idOrMame">会员id或用户名</param>
        /// <param name="loginedfrom">登录来源</param>
        /// <param name="err">错误信息</param>
        public bool LoginOauth(string idOrMame, string loginedfrom, out string err)
        {
            return idal.LoginOauth(idOrMame, loginedfrom, out err);
        }

        /// <summary>
        /// 登录用户
        /// </summary>
        /// <param name="name">用户名</param>
        /// <param name="pass">密码</param>
        /// <param name="err">错误信息</param>
        public bool Login(string name, string pass, out string err)
        {
            return this.idal.Login(name, pass, out err);
        }

        /// <summary>
        /// 登录用户
        /// </summary>
        /// <param name="name">用户名</param>
        /// <param name="passCode">加密后的密码</param>
        /// <param name="newPassCode">当前加密后的密码</param>
        /// <param name="err">错误信息</param>
        public bool Login(string name, string passCode, string newPassCode, out string err)
        {
            // Unlike the two-argument overload, both password values arrive already encrypted and
            // are forwarded as given.
            return this.idal.Login(name, passCode, newPassCode, out err);
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Logout()
        {
            idal.Logout();
        }

        /// <summary>
        /// 更新密码
        /// </summary>
        /// <param name="idOrMame">会员id或用户名</param>
        /// <param name="oldPass">旧密码</param>
        /// <param name="newPass">新密码</param>
        public bool ModifyPass(string idOrMame, string oldPass, string newPass)
        {
            // idOrMame accepts either a member id or a user name, and both passwords are forwarded
            // unchanged to idal.ModifyPass.
            return this.idal.ModifyPass(idOrMame, oldPass, newPass);
        }
        /// <summary>
        /// 加密串
        /// </summary>
        /// <param name="hashText">明文串</param>
        /// <returns></returns>
        public string Hasher(string hashText)
        {
            return this.idal.Hasher(hashText);
        }

        /// <summary>
        /// 按激活码验证(激活，找回密码)
        /// </summary>
        /// <param name="emailCode">激活码</param>
        /// <returns></returns>
        public bool Verify(string emailCode)
        {
            return this.idal.Verify(emailCode);
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="idOrMame">会员id或用户名</param>
        /// <param name="action">操作类型（如：添加）</param>
        public void Logined(string idOrMame, string ipcode, string action)
        {
            // The log entry is keyed by id or name, with the ipcode and action text passed through
            // unchanged.
            idal.Logined(idOrMame, ipcode, action);
        }

        #endregion
    }
}
