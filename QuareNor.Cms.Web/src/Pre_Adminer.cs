/*
 * Serves the admin pages for adminer accounts: paged listing, a login log filtered by username,
 * edit and password forms, and add, update, delete and change-own-password actions. The listing
 * actions read a page number from the request and fetch one page of rows plus a total count
 * through Core.Adminer. They build a LargePager from the same page size and render its output
 * beside the data, with a shorter pager on mobile. The write actions read form fields, check the
 * repeated password and store only the value returned by Adminer.Hasher. They report through
 * Model_ActionResult, where the parameterless constructor means success and every failure carries
 * a message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Core;

namespace QuareNor.Cms.Web.Admin
{
    public class PreAdminer : QuareNor.Cms.Page.AdminHandler
    {
        /// <summary>
        /// Rows per page for both Index and LogList; the same value goes to the data query and to
        /// the pager, so the page links match the rows returned.
        /// </summary>
        private int pageSize = 15;
        [AuthRole("查看")]
        public void Index()
        {
            Core.Adminer oAdminer = new Core.Adminer();
            int pIndex = this.GetRequestForInt("page");
            int totalCount = 0;
            bool IsMoblie = QuareNor.Cms.Page.HandleHelper.IsMoblie(context);
            //获取数据
            System.Data.DataTable adminerList = oAdminer.GetJoinGroupPowerList(pageSize, pIndex, string.Empty, "id", out totalCount);
            //绑定分页
            QuareNor.Cms.Page.LargePager pager = new QuareNor.Cms.Page.LargePager(totalCount, pageSize, pIndex, "?page={0}");
            // CSS settings are applied first so the mobile branch below can override parts of
            // them.
            QuareNor.Cms.Page.HandleHelper.InitCssPager(pager);
            // On mobile the record-count text and first/last links are blanked and only 3 page
            // links are listed, keeping the pager narrow.
            if (IsMoblie)
            {
                pager.DataCountFormat = string.Empty;
                pager.FirstLinkFormat = string.Empty;
                pager.LastLinkFormat = string.Empty;
                pager.ExtendPageCount = 3; //设置分页列表数量
            }
            this.RenderResult(new
            {
                PageStr = pager.GetPagination(),
                DtList = adminerList,
                IsMoblie = IsMoblie
            });
        }

        [AuthRole(Inherit = "Index")]
        public void LogList()
        {
            Core.Adminer oAdminer = new Core.Adminer();
            int pIndex = this.GetRequestForInt("page");
            bool IsMoblie = QuareNor.Cms.Page.HandleHelper.IsMoblie(context);
            // Collects extra SQL conditions; it stays empty when no username is given, and the
            // empty string is then passed as the filter.
            StringBuilder sbWhere = new StringBuilder();
            //绑定用户名调用条件
            string username = GetRequest("username");
            if (!String.IsNullOrEmpty(username))
            {
                // The clause starts with " and " so it can follow the query's own condition, and
                // the username passes through FieldFilter before it enters the SQL text.
                sbWhere.Append(" and username=" + QuareNor.Cms.Custom.SqlHelper.FieldFilter(username));
            }
            // Every username feeds the filter drop-down; the requested username marks the selected
            // item.
            System.Data.DataTable usernameListTable = oAdminer.GetList("username", "");
            //用户名列表
            List<Custom.Model_ListItem> usernameList = QuareNor.Cms.Utility.DataHelper.GetItemList(usernameListTable, "username", "username", username);
            // The first entry has an empty value, so choosing it sends an empty username, no
            // clause is added and the count covers all log rows.
            usernameList.Insert(0, new Custom.Model_ListItem("所有用户", ""));
            //获取总记录条数
            int totalCount = oAdminer.GetLogCount(sbWhere.ToString());
            //获取数据
            System.Data.DataTable logList = oAdminer.GetLogList(pageSize, pIndex, totalCount, "*", sbWhere.ToString(), "id");
            //绑定分页
            QuareNor.Cms.Page.LargePager pager = new QuareNor.Cms.Page.LargePager(totalCount, pageSize, pIndex, "./Adminer.ashx?page={0}&" + GetUrlArguments("page"));
            // The link format keeps the current query arguments except page, so a username filter
            // stays in place while paging.
            QuareNor.Cms.Page.HandleHelper.InitCssPager(pager);
            if (IsMoblie)
            {
                pager.DataCountFormat = string.Empty;
                pager.FirstLinkFormat = string.Empty;
                pager.LastLinkFormat = string.Empty;
                pager.ExtendPageCount = 3; //设置分页列表数量
            }
            this.RenderResult(new
            {
                PageStr = pager.GetPagination(),
                DtList = logList,
                DdlList = usernameList,
                IsMoblie = IsMoblie
            });
        }
        [AuthRole(Inherit = "Index")]
        public void Edit()
        {
            int id = this.GetRequestForInt("id");
            Core.Adminer oAdminer = new Core.Adminer();
            Core.GroupPower oGroupPower = new Core.GroupPower();
            // An id of 0 yields a blank model for a new adminer; otherwise the record is loaded by
            // id, and a null result shows a message and stops.
            Model.AdminerInfo oDefault = id == 0 ? new Model.AdminerInfo() : oAdminer.GetModel("and id=" + id);
            if (oDefault == null)
            {
                this.ShowMessager("显示编辑管理员失败，id为" + id + "的管理员不存在！", false);
                return;
            }
            // The stored hash is blanked so it is not sent to the form; Update keeps the old hash
            // when the password field comes back empty.
            oDefault.password = "";
            System.Data.DataTable groupList = oGroupPower.GetList("");
            // Group items use power_name as text and id as value, with the adminer's current group
            // selected.
            List<Custom.Model_ListItem> groupPowerList = QuareNor.Cms.Utility.DataHelper.GetItemList(groupList, "power_name", "id", oDefault.group_power_id.ToString());
            // A group entry with value "0" is put first and selected when group_power_id is 0, so
            // an adminer with no group id still shows a selection.
            groupPowerList.Insert(0, new Custom.Model_ListItem()
            { Text = "超级管理员", Value = "0", Selected = (oDefault.group_power_id == 0) });
            this.RenderResult(new { tAdminer = oDefault, pList = groupPowerList, IsMoblie = QuareNor.Cms.Page.HandleHelper.IsMoblie(context) });
        }
        /// <summary>
        /// 添加管理员密码
        /// </summary>
        [AuthRole(Inherit = "Index")]
        public void Password()
        {
            int id = this.GetRequestForInt("id");
            Core.Adminer oAdminer = new Core.Adminer();
            // The record is loaded only to confirm it exists; the view receives just the id.
            Model.AdminerInfo oDefault = id == 0 ? new Model.AdminerInfo() : oAdminer.GetModel("and id=" + id);
            if (oDefault == null)
            {
                this.ShowMessager("显示编辑管理员失败，id为" + id + "的管理员不存在！", false);
                return;
            }
            this.RenderResult(new
            {
                id =id
            });
        }
        [AuthRole("添加")]
        public Custom.Model_ActionResult Add()
        {
            Core.Adminer oAdminer = new Core.Adminer();
            Model.AdminerInfo insertModel = this.GetModel<QuareNor.Cms.Model.AdminerInfo>(null);
            string rePassword = GetRequest("repassword");
            // The repeated password must be present and equal to the password once both are
            // trimmed.
            if (String.IsNullOrEmpty(rePassword) || rePassword.Trim() != insertModel.password.Trim())
            {
                return new Custom.Model_ActionResult(false, "重复确认密码错误！");
            }
            //密码是否为空,如果为空则自动生成
            string password = insertModel.password;
            // The fallback applies only when the submitted password is empty.
            if (String.IsNullOrEmpty(password))
            {
                password = "888888";
            }
            // The trimmed password is hashed and only the hash is stored.
            insertModel.password = oAdminer.Hasher(password.Trim());

            bool isSucceed = oAdminer.Add(insertModel);
            if (!isSucceed)
            {
                return new Custom.Model_ActionResult(false, "添加管理员失败！");
            }
            return new Custom.Model_ActionResult();
        }

        [AuthRole("更新")]
        public Custom.Model_ActionResult Update()
        {
            Core.Adminer oAdminer = new Core.Adminer();
            int id = this.GetRequestForInt("id");
            // An id of 0 is rejected before anything is read or written.
            if (id == 0)
            {
                return new Custom.Model_ActionResult(false, "修改管理员失败，id参数错误！");
            }
            Model.AdminerInfo updateModel = this.GetModel<QuareNor.Cms.Model.AdminerInfo>(null);
            // The update starts from the stored record and copies only isavailable and
            // group_power_id from the form, so every other field keeps its stored value.
            Model.AdminerInfo updateModelRaw = oAdminer.GetModel("and id=" + id);
            updateModelRaw.isavailable = updateModel.isavailable;
            updateModelRaw.group_power_id = updateModel.group_power_id;
            // A blank password field leaves the stored hash unchanged; the repeat check runs only
            // when a new password is given.
            if (!String.IsNullOrEmpty(updateModel.password))
            {

                string rePassword = GetRequest("repassword");
                if (String.IsNullOrEmpty(rePassword) || rePassword.Trim() != updateModel.password.Trim())
                {
                    return new Custom.Model_ActionResult(false, "重复确认密码错误！");
                }

                updateModelRaw.password = oAdminer.Hasher(updateModel.password.Trim());
            }
            bool isSucceed = oAdminer.Update(updateModelRaw);
            if (!isSucceed)
            {
                return new Custom.Model_ActionResult(false, "修改管理员失败！");
            }
            return new Custom.Model_ActionResult();
        }

        [AuthRole("删除")]
        public Custom.Model_ActionResult Delete()
        {
            Core.Adminer oAdminer = new Core.Adminer();
            int id = this.GetRequestForInt("id");
            // An id of 0 is rejected before Delete is called.
            if (id == 0)
            {
                return new Custom.Model_ActionResult(false, "删除管理员失败，id参数错误！");
            }
            bool isSucceed = oAdminer.Delete(id);
            if (!isSucceed)
            {
                return new Custom.Model_ActionResult(false, "删除管理员失败！");
            }
            return new Custom.Model_ActionResult();
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        [AuthRole(Inherit = "Update")]
        public Custom.Model_ActionResult ModifyPassword()
        {
            string oldPwd = GetRequest("password");
            if (String.IsNullOrEmpty(oldPwd))
            {
                return new Custom.Model_ActionResult(false, "请输入密码，密码不能为空！");
            }
            QuareNor.Cms.Core.Adminer bAdminer = new Core.Adminer();
            // The record loaded here is the one for adminer.id, so this action always acts on that
            // account and not on an id from the request.
            QuareNor.Cms.Model.AdminerInfo selfInfo = bAdminer.GetModel("and id=" + adminer.id);
            // The current password is checked by hashing the typed value and comparing it with the
            // stored hash.
            if (bAdminer.Hasher(oldPwd) != selfInfo.password)
            {
                return new Custom.Model_ActionResult(false, "请输入正确密码，密码不正确！");
            }

            string newPassWord = GetRequest("newpassword");
            string rePassWord = GetRequest("repassword");
            // Both new-password fields are required and must match after trimming.
            if (String.IsNullOrEmpty(newPassWord) || String.IsNullOrEmpty(rePassWord) || rePassWord.Trim() != newPassWord.Trim())
            {
                return new Custom.Model_ActionResult(false, "重复确认密码错误！");
            }

            //检验密码是否可用
            bool isSucceed = bAdminer.ModifyPass(context, selfInfo.username, oldPwd, newPassWord);
            // ModifyPass receives the raw old and new passwords with the username and context; any
            // false result gives the same generic failure message.
            if (!isSucceed)
            {
                return new Custom.Model_ActionResult(false, "修改密码失败！");
            }
            return new Custom.Model_ActionResult();
        }
    }
}
