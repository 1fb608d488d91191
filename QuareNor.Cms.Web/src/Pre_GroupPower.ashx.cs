/*
 * Serves the admin pages for roles (GroupPower) and the per-module action rules each role holds.
 * Index, Edit and RuleList only read and render. Add and Update save a role, then optionally merge
 * into it the rules of other roles listed in a comma-separated group_power_id field. SetRule
 * grants or revokes a single rule, identified by role id, code_no and action_key.
 */
using System;
using System.Collections.Generic;
using QuareNor.Cms.Page;
using QuareNor.Cms.Core;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using System.Data;

namespace QuareNor.Cms.Web.Admin
{
    /// <summary>
    /// GroupPower page handler
    /// </summary>
    public class Pre_GroupPower : AdminHandler
    {
        /// <summary>
        /// 角色列表处理程序
        /// </summary>
        [AuthRole("查看")]
        public void Index()
        {
            // Admin rows are passed as a DataView together with every role.
            DataView dv = new Adminer().GetListForGroupPowerId(null).DefaultView;
            DataTable dtPower = new GroupPower().GetList(string.Empty);

            var result = new
            {
                DtList = dtPower,
                GpViewList = dv,
            };
            RenderResult(result);
        }

        /// <summary>
        /// 角色显示编辑处理程序
        /// </summary>
        [AuthRole(Inherit = "Index")]
        public void Edit()
        {
            int id = GetRequestForInt("id");
            GroupPower bll = new GroupPower();
            // An id of 0 gives a blank role for the add form; a nonzero id not found leads to the
            // message below.
            GroupPowerInfo info = (id == 0) ? new GroupPowerInfo() : bll.GetModel(id);
            //检查角色是否存在
            if (info == null)
            {
                ShowMessager("显示编辑角色失败，id为" + id + "的角色不存在！", false);
                return;
            }

            DataTable dt = bll.GetList(string.Empty);
            // Every role becomes a list item, with power_name as the text and id as the value.
            List<Model_ListItem> modelList = Utility.DataHelper.GetItemList(dt, "power_name", "id");

            var result = new
            {
                tPower = info,
                pList = modelList,
            };
            RenderResult(result);
        }

        /// <summary>
        /// 权限集合对话框处理程序
        /// </summary>
        [AuthRole(Inherit = "Index")]
        public void RuleList()
        {
            int powerId = GetRequestForInt("group_power_id");

            // A role id of 0 is answered with the super-administrator message instead of a rule
            // list.
            if (powerId == 0)
            {
                ShowMessager("超级管理员" + "不需要编辑任何权限！", false);
                return;
            }

            DataTable dtGroupModule = new GroupModule().GetList("order by orderlist");
            // Every module in tree order is sent with the action rules of this role.
            DataTable dtGroupRule = new GroupRule().GetActionList(-1, "and group_power_id=" + powerId);

            var result = new
            {
                DtModuleList = dtGroupModule,
                DtActionList = dtGroupRule,
                GroupPowerId = powerId,
                IsMoblie = HandleHelper.IsMoblie(context),
            };
            RenderResult(result);
        }

        /// <summary>
        /// 角色添加处理程序
        /// </summary>
        [AuthRole("添加")]
        public Model_ActionResult Add()
        {
            GroupPower bll = new GroupPower();
            GroupPowerInfo info = GetModel<GroupPowerInfo>();
            // Role names are checked for uniqueness before insertion.
            if (bll.Exists("and power_name=" + SqlHelper.FieldFilter(info.power_name)))
            {
                return new Model_ActionResult(false, "添加角色失败，已存在名称为" + info.power_name + "的角色！");
            }
            if (!bll.Add(info))
            {
                return new Model_ActionResult(false, "添加角色失败！");
            }

            //是否合并角色
            int powerId = bll.GetIdByPowerName(info.power_name);
            // Add returns only a bool, so the new role's id is looked up by name, relying on the
            // uniqueness check above.
            var powerItemList = GetRequest("group_power_id");
            if (!string.IsNullOrEmpty(powerItemList))
            {
                // For example, "3,5" gives ids 3 and 5. int.Parse throws on any non-numeric entry,
                // including the empty one left by a trailing comma.
                string[] powerItemArr = powerItemList.Trim().Split(',');
                List<int> powerIds = new List<int>();
                foreach (string pId in powerItemArr)
                {
                    powerIds.Add(int.Parse(pId));
                }
                // The role is already saved when Merge runs, so a merge failure is reported as
                // partial success.
                if (!bll.Merge(powerIds, powerId))
                {
                    return new Model_ActionResult(false, "添加角色成功，合并角色失败，要合并的角色中还没有添加权限！");
                }
            }

            return new Model_ActionResult();
        }

        /// <summary>
        /// 角色更新处理程序
        /// </summary>
        [AuthRole("更新")]
        public Model_ActionResult Update()
        {
            int powerId = GetRequestForInt("id");

            if (powerId == 0)
            {
                return new Model_ActionResult(false, "修改角色失败，id参数错误！");
            }

            GroupPower bll = new GroupPower();
            GroupPowerInfo info1 = GetModel<GroupPowerInfo>();
            // Only is_readonly and power_name are taken from the form; unlike Add, the name is not
            // checked for duplicates here.
            GroupPowerInfo info2 = bll.GetModel(powerId);
            info2.is_readonly = info1.is_readonly;
            info2.power_name = info1.power_name;
            if (!bll.Update(info2))
            {
                return new Model_ActionResult(false, "修改角色失败！");
            }

            //是否合并角色
            var powerItemList = GetRequest("group_power_id");
            if (!string.IsNullOrEmpty(powerItemList))
            {
                string[] powerItemArr = powerItemList.Trim().Split(',');
                List<int> powerListId = new List<int>();
                foreach (string id in powerItemArr)
                {
                    powerListId.Add(int.Parse(id));
                }
                // As in Add, the role update is kept even when the merge fails.
                if (!bll.Merge(powerListId, powerId))
                {
                    return new Model_ActionResult(false, "修改角色成功，合并角色失败，要合并的角色中还没有添加权限！");
                }
            }

            return new Model_ActionResult();
        }

        /// <summary>
        /// 角色删除处理程序
        /// </summary>
        [AuthRole("删除")]
        public Model_ActionResult Delete()
        {
            GroupPower bll = new GroupPower();
            int powerId = GetRequestForInt("id");

            if (powerId == 0)
            {
                return new Model_ActionResult(false, "删除角色失败，id参数错误！");
            }

            // A nonzero id goes straight to the transactional delete.
            if (!bll.DeleteByTran(powerId))
            {
                return new Model_ActionResult(false, "删除角色失败！");
            }

            return new Model_ActionResult();
        }

        /// <summary>
        /// 设置权限处理程序
        /// </summary>
        [AuthRole("授权")]
        public Model_ActionResult SetRule()
        {
            // All four parameters are required; an id of 0 or an empty string stops the call
            // before any rule is touched.
            int groupPowerId = GetRequestForInt("group_power_id");
            if (groupPowerId == 0)
            {
                return new Model_ActionResult(false, "角色授权失败，参数group_power_id错误！");
            }
            string code = GetRequest("code_no");
            if (string.IsNullOrEmpty(code))
            {
                return new Model_ActionResult(false, "角色授权失败，参数code_no错误！");
            }
            string key = GetRequest("action_key");
            if (string.IsNullOrEmpty(key))
            {
                return new Model_ActionResult(false, "角色授权失败，参数action_key错误！");
            }
            string type = GetRequest("action_type");
            if (string.IsNullOrEmpty(type))
            {
                return new Model_ActionResult(false, "角色授权失败，参数action_type错误！");
            }

            // An "add" type rejects a rule that already exists for the same role, code and key. A
            // "delete" type removes the rule. Any other value is rejected.
            GroupRule bll = new GroupRule();
            //添加权限
            if (type == "add")
            {
                //检查是否已添加该权限
                if (bll.Exists(groupPowerId, code, key))
                {
                    return new Model_ActionResult(false, "角色授权失败，已有该权限的角色！");
                }
                if (!bll.Add(new GroupRuleInfo
                {
                    group_power_id = groupPowerId,
                    action_key = key,
                    code_no = code,
                }))
                {
                    return new Model_ActionResult(false, "角色授权失败，添加角色失败！");
                }
            }
            //删除权限
            else if (type == "delete")
            {
                if (!bll.Delete(groupPowerId, code, key))
                {
                    return new Model_ActionResult(false, "角色授权失败，删除角色失败！");
                }
            }
            else
            {
                return new Model_ActionResult(false, "角色授权失败，参数action_type的值不存在！");
            }

            return new Model_ActionResult();
        }
    }
}
