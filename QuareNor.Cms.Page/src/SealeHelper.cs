/*
 * Decides whether a request may run a controller method in the CMS admin area, and lists the
 * controller methods that carry permission attributes. VerifyMethod reads the administrator from
 * session, calls VerifyAuthorize to check the request URL, and then walks the method's attributes.
 * Each AuthRoleAttribute sends the administrator, URL and permission action to VerifyPower, which
 * may write an access or execution log and then checks the administrator's permission group.
 * VerifyPowerCode separately gathers method names and descriptions for a controller type, and
 * GetFile passes straight through to TplEngine. Every outcome is a Model_ActionResult: failures
 * carry a message, and success is the no-argument result.
 */
using System;
using System.Web;
using System.Reflection;
using System.Collections.Generic;
using QuareNor.Cms.Core;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using System.Sealed;

namespace QuareNor.Cms.Page
{
    /// <summary>
    /// Cms页面辅助类
    /// </summary>
    public class SealeHelper
    {
        /// <summary>
        /// 请求Action的参数名称
        /// </summary>
        public const string RequestActionName = "a";
        /// <summary>
        /// 编译并返回模板页或静态文件。
        /// </summary>
        /// <param name="filepath">模板页或静态文件的虚拟路径</param>
        /// <param name="includeIndex">包含层次。防止死循环</param>
        /// <returns></returns>
        public static string GetFile(string filepath, int includeIndex)
        {
            // Both arguments go to TplEngine.GetFile unchanged; any limit on includeIndex is
            // applied there, not here.
            return TplEngine.GetFile(filepath, includeIndex);
        }
        /// <summary>
        /// 获取Action的权限值与描述。
        /// </summary>
        /// <param name="isVerifyLogin">是否验证登录</param>
        /// <param name="powerCode">权限编码</param>
        /// <param name="myType">Controller的类型</param>
        /// <returns></returns>
        public static Model_ActionResult VerifyPowerCode(bool isVerifyLogin, string powerCode, Type myType)
        {
            // Fails before any reflection, so no action list is ever built for a controller that
            // does not verify login.
            if (!isVerifyLogin)
            {
                return new Model_ActionResult(false, "操作失败，您没验证登录！");
            }

            // attList and namelist record methods whose AuthRole has an empty Inherit, while
            // inhList records the names that other methods point to through Inherit.
            List<string> attList = new List<string>();
            List<string> inhList = new List<string>();
            List<NameValue> namelist = new List<NameValue>();
            // GetMethods with no flags returns public methods, including inherited ones. Overloads
            // share a Name, so the Contains check below keeps one entry per name, with the first
            // description seen.
            MethodInfo[] methodInfo = myType.GetMethods();//获取这个类型的公共方法
            foreach (MethodInfo item in methodInfo)
            {
                object[] objs = item.GetCustomAttributes(false);//获取这个方法的所以特性的数据集

                foreach (var obj in objs)
                {
                    if (obj is AuthRoleAttribute)
                    {
                        AuthRoleAttribute aat = obj as AuthRoleAttribute;
                        if (aat.Inherit == String.Empty)
                        {
                            if (attList.Contains(item.Name) == false)
                            {
                                attList.Add(item.Name);
                                namelist.Add(new NameValue(item.Name, aat.Description));
                            }
                        }
                        else
                        {
                            // Inherit targets are only collected here and checked after every
                            // method is scanned, so a method may point to one that reflection
                            // returns later.
                            if (inhList.Contains(aat.Inherit) == false)
                            {
                                inhList.Add(aat.Inherit);
                            }
                        }
                    }
                }
            }
            // Every inherited name must match a method with its own AuthRole and an empty Inherit.
            // For example, if Edit has Inherit "Add" but no Add method has its own AuthRole, the
            // call fails naming Add, and the first missing name wins.
            foreach (string inh in inhList)
            {
                if (attList.Contains(inh) == false)
                {
                    return new Model_ActionResult(false, "该模块中不存在" + inh + "方法！");
                }
            }

            // Methods that only inherit are left out of ActionList; only methods with their own
            // AuthRole are listed with powerCode.
            var actionInfo = new { ActionCode = powerCode, ActionList = namelist };
            return new Model_ActionResult((object)actionInfo);

        }

        /// <summary>
        /// 验证该页面是否有权限。
        /// </summary>
        /// <param name="context">请求上下文</param>
        /// <param name="methodInfo">执行方法</param>
        /// <param name="isVerifyLogin">是否验证登录</param>
        /// <param name="isShowView">是否为显示视图</param>
        /// <param name="powerCode">权限标识</param>
        /// <returns></returns>
        public static Model_ActionResult VerifyMethod(HttpContext context, MethodInfo methodInfo, bool isVerifyLogin, bool isShowView, string powerCode)
        {
            // The as cast leaves ai null when the session value is missing or of another type.
            // VerifyPower then rejects it, but only for methods with an AuthRole attribute.
            object sessionValue = context.Session["QuareNor_Adminer"];
            AdminerInfo ai = null;
            if (sessionValue != null)
            {
                ai = sessionValue as AdminerInfo;
            }
            // The URL check runs before any attribute is looked at.
            Model_ActionResult value = VerifyAuthorize(context);
            if (!value.success)
            {
                return value;
            }

            string fromurl = context.Request.RawUrl;
            object[] obj = methodInfo.GetCustomAttributes(false);//获取这个方法的所以特性
            // A method with no attributes falls through to success.
            if (obj.Length > 0)
            {
                foreach (var o in obj)
                {
                    if (o is AuthRoleAttribute)
                    {
                        // An AuthRole on a controller that does not verify login is rejected as a
                        // setup error rather than checked.
                        if (!isVerifyLogin)
                        {
                            return new Model_ActionResult(false, "操作失败，没有验证登录则不能使用AuthRole特性！");
                        }
                        AuthRoleAttribute a = o as AuthRoleAttribute;
                        // Inherit lets a method be checked under another action's name. A method
                        // Save with an empty Inherit is checked as "Save"; with Inherit "Edit" it
                        // is checked as "Edit".
                        string powerAction = a.Inherit == String.Empty ? methodInfo.Name : a.Inherit;
                        Model_ActionResult avalue = VerifyPower(ai, isShowView, fromurl, powerCode, powerAction, a.Description);
                        if (!avalue.success)
                        {
                            return avalue;
                        }
                    }
                    // This is not an else branch, so each attribute is tested for both types, and
                    // the attribute order decides which failure is returned first.
                    if (o is ExtMethodAttribute)
                    {
                        ExtMethodAttribute a = o as ExtMethodAttribute;
                        if (!a.AllowUrlAccess)
                        {
                            return new Model_ActionResult(false, "操作错误，请从正确的地址访问！");
                        }
                    }
                }
            }
            return new Model_ActionResult();
        }
        /// <summary>
        /// 验证当前访问是否有该权限。
        /// </summary>
        /// <param name="adminer">管理员对象</param>
        /// <param name="isShowView">是否为显示视图</param>
        /// <param name="fromurl">来源Url</param>
        /// <param name="powerCode">权限标识</param>
        /// <param name="powerAction">权限操作</param>
        /// <param name="actionDescription">操作描述</param>
        /// <returns></returns>
        private static Model_ActionResult VerifyPower(AdminerInfo adminer, bool isShowView, string fromurl, string powerCode, string powerAction, string actionDescription)
        {
            if (adminer == null)
            {
                return new Model_ActionResult(false, "您没登录，请先登录后再操作!");
            }
            string action = actionDescription;
            // View requests follow IsLogAccess, and all other requests follow IsLogExec.
            bool isLog = isShowView ? SiteConfig.IsLogAccess : SiteConfig.IsLogExec;
            if (isLog)
            {
                AdminerLogInfo alm = new AdminerLogInfo
                {
                    action = action,
                    addtime = DateTime.Now,
                    fromurl = fromurl,
                    username = adminer.username,
                    ipcode = Utils.GetRealIP()
                };
                // The log is written before the permission check, so denied attempts are logged
                // too. A failed insert blocks the request.
                if (!new QuareNor.Cms.Core.Adminer().AddLog(alm))
                {
                    return new Model_ActionResult(false, "添加日志出错，可能Url参数过长！");
                }
            }

            // An administrator with group_power_id 0 skips every group check and passes any
            // action.
            if (adminer.group_power_id != 0)
            {
                GroupPowerInfo group = new QuareNor.Cms.Core.GroupPower().GetModel(adminer.group_power_id);
                if (group == null)
                {
                    return new Model_ActionResult(false, "您的权限组不存在，请尽快与管理员联系！");
                }
                // A read-only group allows view requests without consulting group rules. Other
                // groups need a rule matching the group, powerCode and powerAction.
                if (group.is_readonly == 1)
                {
                    if (!isShowView)
                    {
                        return new Model_ActionResult(false, "该页面已设置成只读权限，请尽快与管理员联系！");
                    }
                }
                else
                {
                    if (new QuareNor.Cms.Core.GroupRule().Exists(adminer.group_power_id, powerCode, powerAction) == false)
                    {
                        return new Model_ActionResult(false, "您没有权限对该页面执行" + action + "，请尽快与管理员联系！");
                    }
                }
            }
            return new Model_ActionResult();
        }
        /// <summary>
        /// 验证Url是否合法。
        /// </summary>
        /// <param name="context">请求的上下文</param>
        /// <returns></returns>
        internal static Model_ActionResult VerifyAuthorize(HttpContext context)
        {
            // This check fails only when Request.Url is null; any URL that is present passes.
            Uri uri = context.Request.Url;
            if (uri == null)
            {
                return new Model_ActionResult(false, "操作失败，非法访问！");
            }
            return new Model_ActionResult();
        }
    }
}
