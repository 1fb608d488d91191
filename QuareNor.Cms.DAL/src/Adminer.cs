/*
 * Reads and writes back-office administrator rows and their login-log rows, mapping between table
 * columns and AdminerInfo. Both table names carry the site's table prefix. Every query condition
 * is passed on as a fragment starting with " and "; string values go through SqlHelper.FieldFilter
 * first, while integer ids are concatenated directly. Passwords are stored as Hasher output, so
 * Login and ModifyPass compare hashes, never plain text. A successful Login puts the model in the
 * session; Logined then records the visit and stamps the login time.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Safe;
using QuareNor.Common;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 后台管理员(权限组按power)
    /// </summary>
    public class Adminer
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "adminer";
        //日志表名
        internal static string logTableName = SiteConfig.TablePrefix + "adminer_log";

        /// <summary>
        /// Maps one row to a model. ipcode is not read from the row; Login fills it from the
        /// request.
        /// </summary>
        private static AdminerInfo ToModel(DataRow dr)
        {
            AdminerInfo model = new AdminerInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.no = DalHelper.ToStr(dr["no"]);
            model.username = DalHelper.ToStr(dr["username"]);
            model.password = DalHelper.ToStr(dr["password"]);
            model.power = DalHelper.ToStr(dr["power"]);
            model.group_power_id = DalHelper.ToInt(dr["group_power_id"]);
            model.isavailable = DalHelper.ToInt(dr["isavailable"]);
            model.nickname = DalHelper.ToStr(dr["nickname"]);
            model.email = DalHelper.ToStr(dr["email"]);
            model.qq = DalHelper.ToStr(dr["qq"]);
            model.pic = DalHelper.ToStr(dr["pic"]);
            model.money = DalHelper.ToInt(dr["money"]);
            model.age = DalHelper.ToInt(dr["age"]);
            model.sex = DalHelper.ToInt(dr["sex"]);
            model.logintime = DalHelper.ToDate(dr["logintime"]);
            model.sys_model_id = DalHelper.ToInt(dr["sys_model_id"]);
            return model;
        }

        /// <summary>
        /// The column map used by both Add and Update. id is left out, so it is never written;
        /// Update instead uses it only to pick the row.
        /// </summary>
        private static Dictionary<string, object> ToValues(AdminerInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("no", model.no);
            values.Add("username", model.username);
            values.Add("password", model.password);
            values.Add("power", model.power);
            values.Add("group_power_id", model.group_power_id);
            values.Add("isavailable", model.isavailable);
            values.Add("nickname", model.nickname);
            values.Add("email", model.email);
            values.Add("qq", model.qq);
            values.Add("pic", model.pic);
            values.Add("money", model.money);
            values.Add("age", model.age);
            values.Add("sex", model.sex);
            values.Add("logintime", model.logintime);
            values.Add("sys_model_id", model.sys_model_id);
            return values;
        }

        /// <summary>
        /// True when at least one row has this exact username.
        /// </summary>
        public bool Exists(string name)
        {
            return DalHelper.GetCount(currTableName, " and [username]=" + SqlHelper.FieldFilter(name)) > 0;
        }

        public string GetPower(int id)
        {
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "[power]", " and [id]=" + id));
        }

        public bool Add(AdminerInfo model)
        {
            // An unset time (DateTime.MinValue, the default for a DateTime) is replaced by the
            // current time. This changes the caller's model too. The password is written exactly
            // as given, so Login can only match it if it already holds the Hasher output.
            if (model.logintime == DateTime.MinValue) model.logintime = DateTime.Now;
            return DalHelper.Insert(currTableName, ToValues(model));
        }

        public bool Update(AdminerInfo model)
        {
            if (model.logintime == DateTime.MinValue) model.logintime = DateTime.Now;
            return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id);
        }

        /// <summary>
        /// Each overload returns true only when at least one row was deleted.
        /// </summary>
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }
        public bool Delete(string name) { return ITable.Delete(currTableName, " and [username]=" + SqlHelper.FieldFilter(name)) > 0; }
        public bool DeleteByNo(string no) { return ITable.Delete(currTableName, " and [no]=" + SqlHelper.FieldFilter(no)) > 0; }
        public bool DeleteLog(int id) { return ITable.Delete(logTableName, " and [id]=" + id) > 0; }

        public int GetCount(string andWhere) { return DalHelper.GetCount(currTableName, andWhere); }
        /// <summary>
        /// Parameters are passed straight through to DalHelper.GetList. andWhere and orderBy reach
        /// the helper exactly as the caller wrote them.
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(currTableName, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }
        public int GetLogCount(string andWhere) { return DalHelper.GetCount(logTableName, andWhere); }
        public DataTable GetLogList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(logTableName, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }

        /// <summary>
        /// Each GetAdminerInfo variant returns null when no row matches.
        /// </summary>
        public AdminerInfo GetAdminerInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            return dr == null ? null : ToModel(dr);
        }

        public AdminerInfo GetAdminerInfo(string name)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [username]=" + SqlHelper.FieldFilter(name));
            return dr == null ? null : ToModel(dr);
        }

        public AdminerInfo GetAdminerInfoByNo(string no)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [no]=" + SqlHelper.FieldFilter(no));
            return dr == null ? null : ToModel(dr);
        }

        /// <summary>
        /// 登录,成功后管理员实体存入Session["QuareNor_Adminer"]
        /// </summary>
        public bool Login(string name, string pass, out string err)
        {
            err = "";
            AdminerInfo model = GetAdminerInfo(name);
            // An unknown user and a wrong password give the same message, so the caller cannot
            // tell the two apart. For example, Login("admin", "x") fails here unless the stored
            // password equals Hasher("x").
            if (model == null || model.password != Hasher(pass))
            {
                err = "用户名或密码错误！";
                return false;
            }
            // The disabled check runs only after the password matches.
            if (model.isavailable == 0)
            {
                err = "您的帐号已禁用！";
                return false;
            }
            // The client IP is kept only on the session copy and is not saved to the table.
            model.ipcode = Utils.GetRealIP();
            string sessionName = "QuareNor_Adminer";
            // Whatever was stored under this key, such as an earlier login, is replaced by the
            // freshly loaded model. This needs a live HttpContext with session state.
            HttpContext.Current.Session.Remove(sessionName);
            HttpContext.Current.Session.Add(sessionName, model);
            return true;
        }

        /// <summary>
        /// 记录登录日志并更新登录时间
        /// </summary>
        public bool Logined(string ipcode, string name, string action)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("username", name);
            values.Add("action", action);
            values.Add("ipcode", ipcode);
            // With no current request, for example a background call, the URL is stored as an
            // empty string.
            values.Add("fromurl", HttpContext.Current == null ? "" : HttpContext.Current.Request.RawUrl);
            values.Add("addtime", DateTime.Now);
            Dictionary<string, object> times = new Dictionary<string, object>();
            times.Add("logintime", DateTime.Now);
            // The result of the login-time update is ignored, so only the success of the log
            // insert is returned.
            DalHelper.Update(currTableName, times, " and [username]=" + SqlHelper.FieldFilter(name));
            return DalHelper.Insert(logTableName, values);
        }

        public bool ModifyPass(string name, string oldPass, string newPass)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("password", Hasher(newPass));
            // The old password's hash is part of the condition. A wrong old password therefore
            // matches no row, and nothing changes.
            return DalHelper.Update(currTableName, values, " and [username]=" + SqlHelper.FieldFilter(name) + " and [password]=" + SqlHelper.FieldFilter(Hasher(oldPass)));
        }

        /// <summary>
        /// Every place that stores or compares passwords must use this hash, or stored and entered
        /// values stop matching.
        /// </summary>
        public string Hasher(string hashText)
        {
            return Encrypter.MD5(hashText);
        }
    }
}
