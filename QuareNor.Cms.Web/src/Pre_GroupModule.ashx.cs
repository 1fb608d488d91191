/*
 * Serves the admin pages that manage a tree of permission modules, where each module's place is
 * stored as a depth and an orderlist string. The orderlist is made of five-digit, zero-padded
 * ordernum segments, each followed by "_", running from the top-level ancestor down to the module.
 * Index and Edit only read modules and actions and render them. Add and Update work out ordernum,
 * depth and orderlist from the posted parent before saving. A module with a page_path is a page:
 * its action list, posted as JSON, is saved together with it through the transactional calls. When
 * a non-page module is updated, GetChildUpdate and AppChildUpdate rebuild the depth and orderlist
 * of its descendants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuareNor.Cms.Page;
using QuareNor.Cms.Core;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using System.Data;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin
{
    /// <summary>
    /// GroupModule的摘要说明
    /// </summary>
    public class Pre_GroupModule : AdminHandler
    {
        /// <summary>
        /// 模块列表处理程序
        /// </summary>
        [AuthRole("查看")]
        public void Index()
        {
            // Because every segment has a fixed width, sorting by orderlist puts each module
            // straight after its parent, with siblings in ordernum order.
            DataTable dt = new GroupModule().GetList("order by orderlist");
            // An empty condition sends every action row to the view.
            DataTable dataActionKeyList = new GroupAction().GetList(string.Empty);

            var result = new
            {
                DtModuleList = dt,
                DtActionList = dataActionKeyList,
                IsMoblie = HandleHelper.IsMoblie(context),
            };

            RenderResult(result);
        }

        /// <summary>
        /// 获取编辑模块的页面数据
        /// </summary>
        [AuthRole(Inherit = "Index")]
        public void Edit()
        {
            // An id of 0 means a new module, so a blank info is used instead of a database lookup.
            int id = GetRequestForInt("id");
            GroupModule groupModuleDal = new GroupModule();
            // For a nonzero id, a null result from GetModel leads to the message below.
            GroupModuleInfo info = (id == 0) ? new GroupModuleInfo() : groupModuleDal.GetModel(id);
            //检查模块是否存在
            if (info == null)
            {
                ShowMessager("显示编辑模块失败，id为" + id + "的模块不存在！", false);
                return;
            }

            //绑定父级模块下拉框
            DataTable dt = new GroupModule().GetList("and is_page=0 order by orderlist");
            List<Model_ListItem> pareantList = new List<Model_ListItem>();
            Model_ListItem parentItem = new Model_ListItem();
            // This synthetic "top-level" entry has value 0 and is selected when the module has no
            // parent.
            parentItem.Text = "顶级模块";
            parentItem.Value = "0";
            parentItem.Attr = "data='0' depth='0'";
            parentItem.Selected = (info.parent_id == 0);
            pareantList.Add(parentItem);
            //插入子级
            foreach (DataRow dr in dt.Rows)
            {
                //是否选中
                bool selected = info.parent_id.ToString() == dr["id"].ToString();
                // Rows with depth above 0 get a prefix from HtmlHelper.Space and a branch mark;
                // top-level rows stay flush.
                string moduleName = dr["module_name"].ToString();
                int depth = int.Parse(dr["depth"].ToString());
                //判断是否要加空格
                if (depth > 0)
                    moduleName = HtmlHelper.Space(depth, "&nbsp;&nbsp;") + "├ " + moduleName;

                // Attr passes each row's ordernum and depth to the page alongside the id.
                pareantList.Add(
                        new Model_ListItem()
                        {
                            Text = moduleName,
                            Value = dr["id"].ToString(),
                            Attr = "data='" + dr["ordernum"] + "' depth='" + depth + "'",
                            Selected = selected,
                        }
                    );
            }

            //获取Action列表
            DataTable dtAction = new GroupAction().GetList("and code_no=" + SqlHelper.FieldFilter(info.code_no));

            var result = new
            {
                tModule = info,
                pModuleList = pareantList,
                pActionList = dtAction,
                IsMoblie = HandleHelper.IsMoblie(context),
            };

            RenderResult(result);
        }

        [AuthRole("添加")]
        public Model_ActionResult Add()
        {
            GroupModule groupModuleDal = new GroupModule();
            // The model is built from the posted form values.
            GroupModuleInfo info = GetModel<GroupModuleInfo>();

            //添加序号
            if (info.ordernum > 0)
            {
                // An explicit ordernum must be unique among modules with the same parent_id.
                if (groupModuleDal.GetCount("and parent_id=" + info.parent_id + " and ordernum=" + info.ordernum) > 0)
                {
                    return new Model_ActionResult(false, "添加权限组失败，同级模块已存在该排序编号！");
                }
            }
            else
            {
                // With no ordernum given, the highest sibling ordernum plus one is used: siblings
                // 1 and 3 give 4, and no siblings gives 1.
                object maxOrderNum = groupModuleDal.GetSingle("ordernum", "and parent_id=" + info.parent_id + " order by ordernum desc");
                info.ordernum = (maxOrderNum != null) ? (int)maxOrderNum + 1 : 1;
            }
            // The limit is five digits because each orderlist segment is formatted "00000". For
            // example, 99999 passes and 100000 is rejected.
            int ordernumLength = "00000".Length;
            if (info.ordernum.ToString().Length > ordernumLength)
            {
                return new Model_ActionResult(false, "添加权限组失败，排序编号不能大于" + ordernumLength + "位数！");
            }
            //注意父级id一定要大于0才查询，否则会引发错误的数组越界异常
            info.orderlist = info.ordernum.ToString("00000") + "_";
            // A top-level module's orderlist is just its own segment, so ordernum 7 gives
            // "00007_". With parent "00002_" at depth 0, it becomes "00002_00007_" at depth 1.
            if (info.parent_id > 0)
            {
                string[] arrInfo = groupModuleDal.GetArray("depth,orderlist", "and id=" + info.parent_id);
                // If the parent row is not found, the top-level orderlist set above is kept.
                if (arrInfo != null)
                {
                    info.depth = int.Parse(arrInfo[0]) + 1;
                    info.orderlist = arrInfo[1].Trim() + info.ordernum.ToString("00000") + "_";
                }
            }

            List<GroupActionInfo> lstAction = new List<GroupActionInfo>();
            bool isPage = false;

            // This generated code_no stays for non-page modules; page modules replace it with the
            // posted hidActionCode.
            info.code_no = "QuareNor." + Utils.GetDateTimeCode();

            //添加Action
            if (!string.IsNullOrEmpty(info.page_path) && info.page_path.Trim() != "")
            {
                // The page path must be unique across all modules.
                if (groupModuleDal.Exists("and page_path=" + SqlHelper.FieldFilter(info.page_path)))
                {
                    return new Model_ActionResult(false, "添加权限组失败，已存在该路径的模块！");
                }
                GroupAction bllGroupAction = new GroupAction();
                info.code_no = context.Request.Form["hidActionCode"];
                // hidActionList is a JSON array of name/value pairs. Each Name becomes an
                // action_key and each Value becomes an action_name, all under the module's
                // code_no.
                List<NameValue> actionList = LitJson.JsonMapper.ToObject<List<NameValue>>(GetRequest("hidActionList"));
                foreach (NameValue item in actionList)
                {
                    lstAction.Add(new GroupActionInfo
                        {
                            code_no = info.code_no,
                            action_key = item.Name,
                            action_name = item.Value
                        });
                }
                isPage = true;
            }

            // Page status comes only from whether a page_path was posted, and is_oftenused is
            // forced to 0 for non-pages.
            info.is_page = isPage ? 1 : 0;
            info.is_oftenused = isPage ? info.is_oftenused : 0;

            if (isPage)
            {
                // The module and its action rows are written in one call.
                if (!groupModuleDal.AddByTran(info, lstAction))
                {
                    return new Model_ActionResult(false, "添加权限组失败！");
                }
            }
            else
            {
                if (!groupModuleDal.Add(info))
                {
                    return new Model_ActionResult(false, "添加权限组失败！");
                }
            }

            return new Model_ActionResult();
        }

        [AuthRole("更新")]
        public Model_ActionResult Update()
        {
            GroupModule groupModuleDal = new GroupModule();
            int id = GetRequestForInt("id");

            // An id of 0 is rejected, so Update never creates a module.
            if (id == 0)
            {
                return new Model_ActionResult(false, "修改权限组失败，id参数错误！");
            }

            // infoWP holds the posted values, and infoDB is the stored record that gets changed
            // and saved.
            GroupModuleInfo infoWP = GetModel<GroupModuleInfo>();
            GroupModuleInfo infoDB = groupModuleDal.GetModel(id);

            if (infoWP.ordernum > 0)
            {
                // This is the same sibling uniqueness rule as Add, but it excludes the module
                // itself.
                if (groupModuleDal.Exists("and ordernum=" + infoWP.ordernum + " and id<>" + id + " and parent_id=" + infoWP.parent_id))
                {
                    return new Model_ActionResult(false, "修改权限组失败，同级模块已存在该排序编号！");
                }
            }
            else
            {
                object maxOrderNum = groupModuleDal.GetSingle("ordernum", "and parent_id=" + infoWP.parent_id + " order by ordernum desc");
                infoWP.ordernum = (maxOrderNum != null) ? (int)maxOrderNum + 1 : 1;
            }
            int ordernumLength = "00000".Length;
            if (infoWP.ordernum.ToString().Length > ordernumLength)
            {
                return new Model_ActionResult(false, "修改权限组失败，排序编号不能大于" + ordernumLength + "位数！");
            }
            // Depth is reset so that moving to the top level clears the old depth.
            infoWP.depth = 0;
            infoWP.orderlist = infoWP.ordernum.ToString("00000") + "_";
            if (infoWP.parent_id > 0)
            {
                string[] arrInfo = groupModuleDal.GetArray("depth,orderlist", "and id=" + infoWP.parent_id);
                if (arrInfo != null)
                {
                    infoWP.depth = int.Parse(arrInfo[0]) + 1;
                    infoWP.orderlist = arrInfo[1].Trim() + infoWP.ordernum.ToString("00000") + "_";
                }
            }
            //目标菜单
            if (infoWP.orderlist != infoDB.orderlist && infoWP.orderlist.StartsWith(infoDB.orderlist))
            {
                // This case is hit when the new orderlist extends the current one, meaning the
                // chosen parent is the module itself or one of its descendants. Current "00001_"
                // and new "00001_00004_00002_" would hit it.
                return new Model_ActionResult(false, "修改权限组失败，不能在子级目录下面！");
            }

            //赋值
            infoDB.parent_id = infoWP.parent_id;
            infoDB.depth = infoWP.depth;
            //记录旧的orderlist，以便更新子级
            string oldOrderlist = infoDB.orderlist;
            infoDB.ordernum = infoWP.ordernum;
            infoDB.orderlist = infoWP.orderlist;

            // Only these fields and the position fields above come from the form; all other fields
            // keep their stored values.
            infoDB.module_name = infoWP.module_name;
            infoDB.module_description = infoWP.module_description;
            infoDB.img_name = infoWP.img_name;
            infoDB.is_hidden = infoWP.is_hidden;
            infoDB.right_menukey = infoWP.right_menukey;

            List<GroupActionInfo> lstAction = new List<GroupActionInfo>();
            bool existAction = false;
            // Page status follows the stored page_path, not the posted one, so a non-page module
            // can't become a page through Update.
            if (!string.IsNullOrEmpty(infoDB.page_path) && infoDB.page_path.Trim() != "")
            {
                //检查页面是否已存在
                if (infoWP.page_path != infoDB.page_path)
                {
                    // Uniqueness is only checked when the path actually changes.
                    if (groupModuleDal.Exists("and page_path=" + SqlHelper.FieldFilter(infoWP.page_path)))
                    {
                        return new Model_ActionResult(false, "修改权限组失败，已存在该路径的模块！");
                    }
                }
                infoDB.page_path = infoWP.page_path;

                GroupAction bllGroupAction = new GroupAction();
                infoDB.code_no = context.Request.Form["hidActionCode"];
                List<NameValue> actionList = LitJson.JsonMapper.ToObject<List<NameValue>>(GetRequest("hidActionList"));
                foreach (NameValue item in actionList)
                {
                    lstAction.Add(new GroupActionInfo
                        {
                            code_no = infoDB.code_no,
                            action_key = item.Name,
                            action_name = item.Value,
                        });
                }
                existAction = true;
            }

            infoDB.is_page = existAction ? 1 : 0;
            infoDB.is_oftenused = existAction ? infoWP.is_oftenused : 0;
            //修改
            if (existAction)
            {
                // For page modules, only the module and its actions are written; descendants are
                // not repositioned here.
                if (!groupModuleDal.UpdateByTran(infoDB, lstAction))
                {
                    return new Model_ActionResult(false, "修改权限组失败！");
                }
            }
            else
            {
                //更新子级模块位置层级
                List<GroupModuleInfo> gList = GetChildUpdate(groupModuleDal, existAction, infoDB.id, infoDB.depth, infoDB.orderlist, oldOrderlist);
                // For non-page modules, the module and the repositioned descendants are written
                // together.
                if (!groupModuleDal.UpdateByTran(infoDB, gList))
                {
                    return new Model_ActionResult(false, "修改权限组失败！");
                }
            }

            return new Model_ActionResult();
        }

        /// <summary>
        /// 获取子级更新
        /// </summary>
        /// <param name="bllGroupModule"></param>
        /// <param name="id"></param>
        /// <param name="newOrderlist"></param>
        /// <param name="oldOrderlist"></param>
        private List<GroupModuleInfo> GetChildUpdate(GroupModule bllGroupModule, bool isPage, int id, int depth, string newOrderlist, string oldOrderlist)
        {
            // An empty list is returned when the stored row already has the new depth and
            // orderlist, because then nothing moved.
            List<GroupModuleInfo> gList = new List<GroupModuleInfo>();

            //此时层级关系不符
            if (!bllGroupModule.Exists("and id=" + id + " and depth=" + depth + " and orderlist=" + SqlHelper.FieldFilter(newOrderlist)))
            {
                // The prefix match loads the module and all its descendants as they sit under the
                // old position.
                DataTable dt = bllGroupModule.GetList("and orderlist like '" + oldOrderlist + "%'");
                AppChildUpdate(isPage, id, depth, newOrderlist, dt, gList);
            }
            return gList;
        }

        /// <summary>
        /// 追加子级更新
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="depth"></param>
        /// <param name="newOrderlist"></param>
        /// <param name="dt"></param>
        /// <param name="gList"></param>
        private void AppChildUpdate(bool isPage, int parentId, int depth, string newOrderlist, DataTable dt, List<GroupModuleInfo> gList)
        {
            // Only direct children are selected, by parent_id, from the preloaded rows. Each child
            // gets depth + 1 and the parent's new orderlist plus its own segment: new parent
            // "00002_00001_" and child ordernum 3 give "00002_00001_00003_".
            DataRow[] arrRow = dt.Select("parent_id=" + parentId);
            foreach (DataRow dr in arrRow)
            {
                int ordernum = int.Parse(dr["ordernum"].ToString());
                int id = int.Parse(dr["id"].ToString());
                int newDepth = depth + 1;
                bool is_page = dr["is_page"].ToString() == "1";

                string newOrderlist2 = newOrderlist + ordernum.ToString("00000") + "_";
                gList.Add(new GroupModuleInfo()
                {
                    id = id,
                    depth = newDepth,
                    orderlist = newOrderlist2
                });
                // The recursion continues below a child only when the parent passed in is not a
                // page. Each child's own is_page is passed down, so the subtree under a page child
                // is not walked.
                if (!isPage)
                {
                    AppChildUpdate(is_page, id, newDepth, newOrderlist2, dt, gList);
                }
            }
        }

        /// <summary>
        /// 模块删除处理程序
        /// </summary>
        [AuthRole("删除")]
        public Model_ActionResult Delete()
        {
            GroupModule bll = new GroupModule();

            int id = GetRequestForInt("id");
            if (id == 0)
            {
                return new Model_ActionResult(false, "删除权限组失败，id参数错误！");
            }

            // A nonzero id goes straight to the transactional delete; a false result becomes the
            // failure message.
            if (!bll.DeleteByTran(id))
            {
                return new Model_ActionResult(false, "删除权限组失败！");
            }

            return new Model_ActionResult();
        }
    }
}
