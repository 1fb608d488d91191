/*
 * Business layer over DAL.Adminer for back-office administrators and their action log. Most
 * methods pass straight through to the data object. Login and ModifyPass first refuse any
 * apostrophe in their inputs. The two list methods build an optional filter, count the matching
 * rows and then ask the data layer for one page, passing that count along, so the count has to be
 * taken first.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    ///后台管理员(业务逻辑层)
    /// </summary>
    public class Adminer
    {
        /// <summary>
        /// Each BLL Adminer instance holds its own data-access object, and every method below goes
        /// through it.
        /// </summary>
        private readonly DAL.Adminer dal = new DAL.Adminer();
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }
        public string GetPower(int id)
        {
            return dal.GetPower(id);
        }

        public bool Add(AdminerInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(AdminerInfo model)
        {
            return dal.Update(model);
        }

        public void Delete(int id)
        {
            dal.Delete(id);
        }
        public void Delete(string name)
        {
            dal.Delete(name);
        }
        public void DeleteByNo(string no)
        {
            dal.DeleteByNo(no);
        }

        public void DeleteLog(int id)
        {
            dal.DeleteLog(id);
        }

        /// <summary>
        /// An empty power means no filter. Otherwise " and [power]=" plus the FieldFilter result is
        /// appended, and that same fragment feeds both the count and the page query.
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, string power, string orderBy, out int recordCount)
        {
            StringBuilder strTemp = new StringBuilder();
            if (power != "")
                strTemp.Append(" and [power]=" + SqlHelper.FieldFilter(power));
            recordCount = dal.GetCount(strTemp.ToString());
            return dal.GetList(pageSize, currPageCount, recordCount, "*", strTemp.ToString(), orderBy);
        }
        /// <summary>
        /// Works like GetList, but filters on the log's [action] column and counts and pages the
        /// log table instead.
        /// </summary>
        public DataTable GetLogList(int pageSize, int currPageCount, string action, string orderBy, out int recordCount)
        {
            StringBuilder strTemp = new StringBuilder();
            if (action != "")
                strTemp.Append(" and [action]=" + SqlHelper.FieldFilter(action));
            recordCount = dal.GetLogCount(strTemp.ToString());
            return dal.GetLogList(pageSize, currPageCount, recordCount, "*", strTemp.ToString(), orderBy);
        }
        public AdminerInfo GetAdminerInfo(int id)
        {
            return dal.GetAdminerInfo(id);
        }
        public AdminerInfo GetAdminerInfo(string name)
        {
            return dal.GetAdminerInfo(name);
        }
        public AdminerInfo GetAdminerInfoByNo(string no)
        {
            return dal.GetAdminerInfoByNo(no);
        }

        public bool Login(string name, string pass, out string err)
        {
            // An apostrophe in either value fails here with a message and never reaches the data
            // layer. err is still assigned on this path because it is an out parameter.
            if (name.Contains("'") || pass.Contains("'"))
            {
                err = "用户名或密码有非法字符！";
                return false;
            }

            return dal.Login(name, pass, out err);
        }
        public bool Logined(string ipcode, string name, string action)
        {
            return dal.Logined(ipcode, name, action);
        }
        public bool ModifyPass(string name, string oldPass, string newPass)
        {
            // Unlike Login, an apostrophe in any of the three values makes the change fail with no
            // reason given.
            if (name.Contains("'") || oldPass.Contains("'") || newPass.Contains("'"))
                return false;
            return dal.ModifyPass(name, oldPass, newPass);
        }

        public string Hasher(string hashText)
        {
            return dal.Hasher(hashText);
        }
    }
}
