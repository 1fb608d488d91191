/*
 * Base class for admin pages. On load it reads the adminer object from session under a fixed key.
 * A missing session redirects to the login page, and a locked account is sent to the message page.
 * A request with a=powercode gets the page's type name wrapped in $powercode$ markers, and the
 * response then ends. Derived pages call CheckPower or CheckReadOnly after load; these look up the
 * adminer's group by its power value and redirect through ShowMessager on the first failed check.
 * GetMessagerUrl and GetBaseParams each build their string once per page instance and cache it in
 * a field.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.Cms.Page
{
    public class AdminPager : System.Web.UI.Page
    {
        /// <summary>
        /// Zero means not yet read; formId replaces it with the parsed fid value or with -1.
        /// </summary>
        private int _formId = 0; //当前表单ID

        #region 获取页面请求的值：formId
        protected int formId
        {
            get
            {
                // Zero is the unread marker, so fid=0 parses back to 0 and the query string is
                // read again on each access.
                if (_formId == 0)
                {
                    if (Request.QueryString["fid"] != null)
                    {
                        // int.Parse throws FormatException when fid is not an integer.
                        _formId = int.Parse(Request.QueryString["fid"]);
                    }
                    else
                    {
                        // -1 records an absent fid, so the form checks in CheckPower and
                        // CheckReadOnly, which test formId > 0, are skipped.
                        _formId = -1;
                    }
                }
                return _formId;
            }
        }
        #endregion

     
        /// <summary>
        /// Cached result of GetBaseParams; an empty string means it has not been built yet.
        /// </summary>
        private string _baseUrlArgs = ""; //页面共有参数(gid,cid,fid,msg)

        /// <summary>
        /// Cached message URL template with {0} and {1} placeholders, built once by GetMessagerUrl
        /// from the current request URL.
        /// </summary>
        private string _baseMessagerUrl = ""; //消息提示页面默认路径

        /// <summary>
        /// Set from session in OnLoad; CheckPower, CheckReadOnly and SetSysModelId dereference it,
        /// so they must run after base OnLoad.
        /// </summary>
        protected AdminerInfo adminer = null;//获取管理员对象


        protected override void OnPreRenderComplete(EventArgs e)
        {
            // A MemorySize of zero or less turns the check off; otherwise a non-empty description
            // returned by ReduceMemoryFootPrint is logged as an error.
            if (SiteConfig.MemorySize > 0)
            {
                if (Utils.GetMemorySize() > SiteConfig.MemorySize)
                {
                    string descr = RevokeMemory.ReduceMemoryFootPrint();
                    if (descr != "")
                    {
                        SysManager.LogErrorWriteln(this.GetType(), descr);
                    }
                }
            }
            base.OnPreRenderComplete(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // SetSysModelId writes back under the same key, so the two strings must stay equal.
            string keyForAdminer = "QuareNor_Adminer";
            if (Session[keyForAdminer] == null) //如果session为空则返回登录页面
            {
                // Response.Redirect ends the request, so neither the else branch nor base.OnLoad
                // runs when the session has no adminer.
                Response.Redirect(SiteConfig.AdminPath.Trim() + "/Login.aspx");
            }
            else
            {
                adminer = (AdminerInfo)Session[keyForAdminer];

                if (adminer.islock) //如果账号被锁定,跳转到提示页面
                {
                    // ShowMessager redirects, so a locked account never reaches the powercode
                    // branch.
                    ShowMessager("您的帐号已被锁定，请尽快与管理员联系！", Type_Message.Error);
                }
                else
                {
                    string action = Request.QueryString["a"] == null ? "" : Request.QueryString["a"].Trim();
                    // For a page, ToString returns its runtime type name, which serves as the page
                    // code that CheckPower looks up in code_no_list.
                    string pageCode = this.ToString();

                    if (action == "powercode") //用于页面权限设置
                    {
                        // Example: for page type X the body is $powercode$X$powercode$, and
                        // Response.End stops all further page processing.
                        Response.Write("$powercode$" + pageCode + "$powercode$");
                        Response.End();
                    }
                }
            }

            base.OnLoad(e);
        }


        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        protected override void OnUnload(EventArgs e)
        {
            base.OnUnload(e);
        }

        #region 打开消息提示页面： GetMessagerUrl(),ShowMessager()
        /// <summary>
        /// 设置消息页面
        /// </summary>
        /// <param name="title"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        protected string GetMessagerUrl(string title, Type_Message type)
        {
            // The template is built only on the first call per page instance; later calls reuse
            // _baseMessagerUrl.
            string url = _baseMessagerUrl;
            if(url=="")
            {
                // Ampersands in the current URL are replaced by %_% before URL-encoding, so the
                // return address travels as a single url parameter.
                string requestUrl = Request.Url!=null?Request.Url.ToString():Request.RawUrl;
                url = SiteConfig.AdminPath.Trim() + "/Message.aspx?message={0}&z={1}&url=" + System.Web.HttpUtility.UrlEncode(requestUrl.Replace("&", "%_%"));
                _baseMessagerUrl = url;
            }

            // Ok maps to z=yes, Error to z=no, and every other value, including Unknown, to
            // z=what. Example: ("Saved", Ok) gives Message.aspx?message=Saved&z=yes&url=... under
            // the admin path.
            switch (type)
            {
                case Type_Message.Ok:
                    url = string.Format(url, title, "yes");
                    break;
                case Type_Message.Error:
                    url = string.Format(url, title, "no");
                    break;
                default:
                    url = string.Format(url, title, "what");
                    break;
            }
            return url;
        }

        /// <summary>
        /// 打开操作提示
        /// </summary>
        /// <param name="title">提示信息</param>
        protected void ShowMessager(string title,Type_Message type)
        {
            Response.Redirect(GetMessagerUrl(title, type));
        }

        /// <summary>
        /// 打开操作提示
        /// </summary>
        /// <param name="title">提示信息</param>
        protected void ShowMessager(string title)
        {
            // Unknown falls to the default case and gives z=what.
            ShowMessager(title, Type_Message.Unknown);
        }

        /// <summary>
        /// 打开操作提示
        /// </summary>
        /// <param name="title">提示信息</param>
        protected void ShowMessager(string title, MessageType type)
        {
            // The cast goes by underlying value, so MessageType and Type_Message members must keep
            // matching numbers.
            ShowMessager(title, (Type_Message)type);
        }

        /// <summary>
        /// 判断是否要跳转信息提示页面 (规定：msg=1)
        /// </summary>
        protected bool IsGotoMessager()
        {
            // Only the exact value 1 counts; msg=true or msg=01 return false.
            return Request.QueryString["msg"] != null && Request.QueryString["msg"] == "1";
        }
        #endregion

        #region 获取页面共有参数：GetBaseParams()
        /// <summary>
        /// 获取页面共有参数(gid,cid,fid)
        /// </summary>
        /// <param name="startChar">首参数</param>
        protected string GetBaseParams(string startChar)
        {
            // The pairs are built once per page instance, while startChar is prefixed on each call
            // and is not cached.
            if (_baseUrlArgs == "")
            {
                // showChar records whether a pair was already appended, so & only goes between
                // pairs.
                bool showChar = false;
                StringBuilder sbargs = new StringBuilder();
                if (Request.QueryString["gid"] != null)
                {
                    sbargs.Append((showChar ? "&" : "") + "gid=" + Request.QueryString["gid"]);
                    showChar = true;
                }
                if (Request.QueryString["cid"] != null)
                {
                    sbargs.Append((showChar ? "&" : "") + "cid=" + Request.QueryString["cid"]);
                    showChar = true;
                }
                if (Request.QueryString["fid"] != null)
                {
                    sbargs.Append((showChar ? "&" : "") + "fid=" + Request.QueryString["fid"]);
                    showChar = true;
                }
                // msg is kept only when it equals 1, matching IsGotoMessager.
                if (Request.QueryString["msg"] != null && Request.QueryString["msg"]=="1")
                {
                    sbargs.Append((showChar ? "&" : "") + "msg=1");
                    showChar = true;
                }
                if (!showChar)
                {
                    // A placeholder pair keeps the result non-empty. Example: with no gid, cid,
                    // fid or msg, startChar ? gives ?arg=null, while gid=2 and fid=5 give
                    // ?gid=2&fid=5.
                    _baseUrlArgs = "arg=null";
                }
                else
                {
                    _baseUrlArgs = sbargs.ToString();
                }
            }
            return startChar + _baseUrlArgs;
        }
        #endregion

        #region 检查用户权限并判断是否可以访问页面：CheckPower()
        /// <summary>
        /// 检查用户权限
        /// </summary>
        protected void CheckPower()
        {
            // The page code is the runtime type name, the same value the powercode action emits.
            string c = this.ToString();
            string power = adminer.power.Trim();
            // Otherwise power is the group key passed to GetGroupAdminInfo.
            if (power != "0") //若为管理员即不做判断
            {
                GroupAdmin ga = new GroupAdmin();
                GroupAdminInfo gai = ga.GetGroupAdminInfo(power);
                // ShowMessager redirects and ends the request, so the later checks never see a
                // null gai.
                if (gai == null)
                {
                    ShowMessager("您的账号不存在，请尽快与管理员联系！", Type_Message.Error);
                }

                // The lists are comma-delimited with leading and trailing commas, so searching for
                // ,code, avoids partial matches. Example: ,12, matches in ,3,12,40, but ,2, does
                // not.
                if (!gai.code_no_list.Contains("," + c + ","))
                {
                    ShowMessager("您没有权限对该页面执行操作，请尽快与管理员联系！", Type_Message.Error);
                }

                // cid is used only when it is numeric; Channel.GetSysModelId maps the channel to
                // its model, whose id must be in sys_model_idlist.
                if (Request.QueryString["cid"] != null && Utils.IsNumeric(Request.QueryString["cid"]))
                {
                    int modelid = Channel.GetSysModelId(int.Parse(Request.QueryString["cid"]));
                    if (!gai.sys_model_idlist.Contains("," + modelid + ","))
                    {
                        ShowMessager("您没有权限对该模型执行操作，请尽快与管理员联系！", Type_Message.Error);
                    }
                }

                // formId is -1 when there is no fid, so this check applies only to positive form
                // ids.
                if (formId > 0)
                {
                    if (!(gai.form_idlist.Contains("," + formId + ",")))
                    {
                        ShowMessager("您没有权限对该表单执行操作，请尽快与管理员联系！", Type_Message.Error);
                    }
                }
            }
        }
        #endregion

        #region 判断当前用户是否只读权限
        /// <summary>
        /// 判断当前用户是否只读权限
        /// </summary>
        protected void CheckReadOnly()
        {
            // Same lookup as CheckPower, but without the page-code test; a group marked
            // page_readonly is redirected before the model and form checks run.
            string power = adminer.power.Trim();
            if (power != "0") //若为管理员即不做判断
            {
                GroupAdmin ga = new GroupAdmin();
                GroupAdminInfo gai = ga.GetGroupAdminInfo(power);
                if (gai == null)
                {
                    ShowMessager("您的账号不存在，请尽快与管理员联系！", Type_Message.Error);
                }
                if (gai.page_readonly==true)
                {
                    ShowMessager("该页面已设置成只读权限，请尽快与管理员联系！", Type_Message.Error);
                }
                if (Request.QueryString["cid"] != null && Utils.IsNumeric(Request.QueryString["cid"]))
                {
                    int modelid = Channel.GetSysModelId(int.Parse(Request.QueryString["cid"]));
                    if (!gai.sys_model_idlist.Contains("," + modelid + ","))
                    {
                        ShowMessager("您没有权限对该模型执行操作，请尽快与管理员联系！", Type_Message.Error);
                    }
                }

                if (formId > 0)
                {
                    if (!(gai.form_idlist.Contains("," + formId + ",")))
                    {
                        ShowMessager("您没有权限对该表单执行操作，请尽快与管理员联系！", Type_Message.Error);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 设置当前管理员的当前模型ID
        /// </summary>
        /// <param name="sysModelId">模型ID</param>
        protected void SetSysModelId(int sysModelId)
        {
            // The updated adminer is stored back under the OnLoad session key, so later requests
            // see the new model id.
            adminer.sys_model_id = sysModelId;
            Session["QuareNor_Adminer"] = adminer;
        }

        #region Cookie操作： GetCookieChannelId(),SetCookieChannelId()
        /// <summary>
        /// 读取COOKId,QuareNor_ChannelId
        /// </summary>
        protected string GetCookieChannelId()
        {
            return Utils.GetCookie("QuareNor_ChannelId");
        }

        /// <summary>
        /// 设置COOKId,QuareNor_ChannelId
        /// </summary>
        /// <param name="channelId">栏目ID</param>
        protected void SetCookieChannelId(int channelId)
        {
            // The id is stored as text; GetCookieChannelId returns that string unparsed.
            Utils.SetCookie("QuareNor_ChannelId", channelId.ToString());
        }
        #endregion

        /// <summary>
        /// 获取请求(不包含request[ key]里的key)
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>返回结果</returns>
        public string GetRequest(string key)
        {
            // Request[key] searches the query string, form, cookies and server variables in turn;
            // a missing key yields an empty string, and any value is trimmed.
            string value = Request[key];
            return value == null ? "" : value.Trim();
        }
    }
}
