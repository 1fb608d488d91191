/*
 * Base HTTP handler for site pages. A request names a public method of the page subclass in the
 * "a" parameter, defaulting to index, and ProcessRequest binds request values to its parameters,
 * invokes it through a cached invoker and writes the result as text or JSON. Void methods produce
 * HTML themselves through RenderResult, which renders a template named after the path and view
 * and, for methods with an output-cache attribute, stores the HTML under a key prepared in
 * ProcessRequest. Errors come back as JSON or as a redirect to the configured error page.
 */
using System;
using System.Web;
using System.Text;
using System.Reflection;
using System.Data;
using System.Collections.Concurrent;

using QuareNor.Common;
using LitJson;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Core;
using QuareNor.Cms.Utility;
using System.Sealed;


namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 站点请求处理程序
    /// </summary>
    public class SiteHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        #region 属性扩展

        /// <summary>
        /// 会话用户ID
        /// </summary>
        private int _userId = -1;
        
        /// <summary>
        /// Output-cache settings for the current request, filled by ProcessRequest on a cache miss
        /// and read by RenderResult when it stores the HTML; outRazorKey stays empty when caching
        /// does not apply.
        /// </summary>
        private string outRazorKey = string.Empty;
        private string outCacheType = "data";
        private int outCacheTimeSpace = 0;
        protected bool isOutCache = false;
        protected string filePath = string.Empty; //站点请求文件路径
        protected string fileName = string.Empty; //站点请求的文件名称(无扩展名)
        protected HttpContext context = null;//当前请求上下文
        private string script = string.Empty; //已HTML的方式输出到页面的JS脚本

        /// <summary>
        /// Shared across all requests and handler instances: one invoker per page method, created
        /// on first use by FastInvoke.GetMethodInvoker.
        /// </summary>
        private static ConcurrentDictionary<MethodInfo, FastInvokeHandler> handList = new ConcurrentDictionary<MethodInfo, FastInvokeHandler>();

        #endregion

        /// <summary>
        /// 站点请求方法初始化
        /// </summary>
        /// <param name="_context"></param>
        public void Initial(HttpContext _context)
        {
            // Sets the context for code that uses these helpers without going through
            // ProcessRequest.
            context = _context;
        }

        #region IHttpHandler PrecessRequest 方法的处理程序
        public const string RequestActionName = "a";
        public const string IndexMethod = "index";
        public const string ExtMobileViewName = "_mobile";

        /// <summary>
        /// 处理程序主入口,非线程安全的处理程序
        /// </summary>
        /// <param name="hContext">上下文</param>
        public void ProcessRequest(HttpContext hContext)
        {
            context = hContext;
            //获取来源页面
            Uri refererURI = this.context.Request.UrlReferrer;
            // A missing referrer falls back to the request's own URL.
            if (refererURI == null)
            {
                refererURI = context.Request.Url;
            }

            #region 执行方法

            // GetType returns the runtime page subclass, so the lookup sees that subclass's
            // methods.
            Type type = this.GetType();

            //以小写方式获取请求文件
            filePath = context.Request.Path.ToLower();
            //以小写方式获取请求的文件名
            fileName = filePath.Split('.')[0];

            //获取请求的的方法
            if (string.IsNullOrEmpty(action))
            {
                // An action already set on the instance takes precedence over the "a" value; with
                // neither, index is used, and the name is lowercased and looked up ignoring case.
                action = context.Request[RequestActionName];
            }

            bool isEmptyAction = string.IsNullOrEmpty(action);//标记请求方法是否为空
            //如果为空则默认为index
            if (isEmptyAction)
            {
                action = IndexMethod;
            }
            action = action.ToLower();

            MethodInfo methodInfo = null;
            bool bVoid = false;
            //用反射获取方法
            methodInfo = type.GetMethod(action, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            //只允许调用页面类中声明的方法,基类及object的方法不作为页面方法
            if (methodInfo != null && (methodInfo.DeclaringType == null || !methodInfo.DeclaringType.IsSubclassOf(typeof(SiteHandler))))
            {
                // Methods declared on SiteHandler itself or on object, such as Redirect or
                // GetHashCode, are rejected so a request cannot invoke them.
                methodInfo = null;
            }
            if (methodInfo== null)
            {
                string errorMeg = isEmptyAction ? "未找到默认" + IndexMethod + "方法！" : "未找到" + action + "方法！";

                // With no method found, a request without a referrer is redirected to the error
                // page and one with a referrer gets a JSON result.
                bVoid = context.Request.UrlReferrer == null;
                ShowErrorResult(new Model_ActionResult(false, errorMeg), bVoid);
                return;
            }
            // From here on the return type decides the error style: void methods get the
            // error-page redirect, value-returning methods get JSON.
            bVoid = methodInfo.ReturnType == typeof(void);

            if (refererURI == null)
            {
                ShowErrorResult(new Model_ActionResult(false, "操作失败，非法访问！"), bVoid);
                return;
            }

            #region 执行方法
            try 
            {               
                // Only attributes declared directly on the method are read, and if one kind
                // appears more than once, the last one wins.
                object[] anyAttribute = methodInfo.GetCustomAttributes(false);
                ExtMethodAttribute item = null;
                OutCacheAttribute outCacheItem = null;
                if (anyAttribute.Length > 0)
                {
                    foreach (var curr in anyAttribute)
                    {
                        if (curr is ExtMethodAttribute)
                        {
                            item = curr as ExtMethodAttribute;
                        }
                        if (curr is OutCacheAttribute)
                        {
                            outCacheItem = curr as OutCacheAttribute;                            
                        }
                    }
                }

                if (item != null)
                {
                    // A method whose attribute sets AllowUrlAccess to false is refused before its
                    // parameters are bound.
                    if (!item.AllowUrlAccess)
                    {
                        ShowErrorResult(new Model_ActionResult(false, "操作错误，请从正确的地址访问！"), bVoid);
                        return;
                    }
                }

                //获取方法的参数
                 object[] objParams = HandleHelper.GetParameters(context, methodInfo);
                
                #region 输出缓存处理
                // Output caching applies only to void methods with an OutCache attribute. The key
                // joins the path with '/' turned into '_', the action and each argument, e.g.
                // /news/list.aspx with list(3, null) gives "_news_list.aspx.list_3_".
                if (bVoid&&outCacheItem!=null)
                {
                    this.isOutCache = true;
                    string fName = this.filePath.Replace('/', '_');
                    StringBuilder sbKey = new StringBuilder(fName+"."+action);
                    if (objParams != null)
                    {
                        foreach (var curr in objParams)
                        {
                            string value = curr == null ? string.Empty : curr.ToString();
                            // Once the key has reached 238 characters before the next argument,
                            // caching is switched off for this request instead of using a cut key.
                            if (sbKey.Length >= 238)
                            {
                                this.isOutCache = false;
                                break;//超过指定长度时不使用输出缓存
                            }
                            else
                            {
                                sbKey.Append("_" + value);
                            }
                        }
                    }

                    if (this.isOutCache)
                    {
                        string cacheKey = sbKey.ToString();
                        string strHtml=CacheHelper<string>.GetCache(outCacheItem.CacheType, cacheKey);
                        // A hit is written out directly and the method is never invoked; a miss
                        // records key, cache type, lifetime and the zip flag for RenderResult.
                        if (!string.IsNullOrEmpty(strHtml))
                        {
                            HandleHelper.GenerateResponse(context, strHtml); 
                            return;
                        }
                        else
                        {
                            this.outRazorKey = cacheKey;
                            this.outCacheType = outCacheItem.CacheType;
                            this.outCacheTimeSpace = outCacheItem.TimeSpace;
                            this.isZipHtml = outCacheItem.IsZipHtml;
                        }
                    }
                }
                #endregion

                // GetOrAdd may run the factory more than once under concurrent first calls, but
                // only one invoker is kept per method.
                FastInvokeHandler handle = handList.GetOrAdd(methodInfo, FastInvoke.GetMethodInvoker);

                object oResult = handle(this, objParams);
                // A null result, which includes every void method, writes nothing here; any output
                // then comes from calls the method made, such as RenderResult.
                if (oResult != null)
                {
                    // The encoding is set before GenerateResponse writes, so strings and JSON go
                    // out as UTF-8.
                    context.Response.Charset = "utf-8";
                    context.Response.ContentEncoding = System.Text.Encoding.UTF8;
                    //判断返回类型
                    Type reType = oResult.GetType();
                    string reStr = string.Empty;
                    // Matching is on the exact type name: strings pass through, DataTable and
                    // DataSet go through DataHelper's JSON conversion, other value types use
                    // ToString (an int 5 becomes "5") and remaining objects are serialised with
                    // JsonMapper.
                    switch (reType.ToString())
                    {
                        case "System.String":
                            {
                                reStr = oResult.ToString();
                                break;
                            }
                        case "System.Data.DataTable":
                            {
                                reStr = DataHelper.DataTableToJson(oResult as DataTable);
                                break;
                            }
                        case "System.Data.DataSet":
                            {
                                reStr = DataHelper.DataSetToJson(oResult as DataSet);
                                break;
                            }
                        default:
                            {
                                reStr = reType.IsValueType ? oResult.ToString() : JsonMapper.ToJson(oResult);
                                break;
                            }
                    }

                    HandleHelper.GenerateResponse(context, reStr);
                }
                return;
            }
            catch (Exception e) 
            {
                // Any exception from the method or from converting its result is logged and
                // answered with a generic error in the style chosen by the return type.
                SysManager.LogErrorWriteln(this.GetType(), e);                
                ShowErrorResult(new Model_ActionResult(false, "执行方法异常！"), bVoid);

                return;
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// 输出缓存主键
        /// </summary>
        public string GetOutCacheKey(string key)
        {
            // Builds a key in the same shape as the output-cache keys: GetOutCacheKey("3") on
            // /news/list.aspx with action list gives "_news_list.aspx.list_3", the key
            // ProcessRequest builds for a single argument 3.
            string fName = this.filePath.Replace('/', '_');
            return string.Concat(fName, ".", action, "_", key);
        }

        /// <summary>
        /// 显示错误结果
        /// </summary>
        /// <param name="aResult"></param>
        /// <param name="isShowView"></param>
        private void ShowErrorResult(Model_ActionResult aResult, bool isShowView) 
        {
            // true redirects to the error page through ShowError; false writes the result as JSON
            // into the response.
            if (isShowView)
            {
                ShowError(aResult.error, null, null);//请检查方法的返回类型是否与视图匹配
            }
            else 
            {
                HandleHelper.GenerateResponse(context, JsonMapper.ToJson(aResult));
            }
        }

        /// <summary>
        /// 实现IHttpHandler接口的属性
        /// </summary>
        public bool IsReusable
        {
            // Returning false makes ASP.NET use a new handler per request, which the per-request
            // fields rely on.
            get { return false; }
        }
        #endregion

        private string _urlPath = string.Empty;

        /// <summary>
        /// 获取链接参数
        /// </summary>
        /// <returns></returns>
        private string GetUrlPath() 
        {
            // The query string is built once per instance and reused; an empty query string leaves
            // the field empty, so it is simply rebuilt on each call.
            if (_urlPath == string.Empty) 
            {
                StringBuilder sbkey = new StringBuilder();
                foreach (var currKey in context.Request.QueryString.AllKeys)
                {
                    sbkey.Append("&" + currKey + "=" + context.Request.QueryString[currKey]);
                }
                _urlPath = sbkey.ToString().TrimStart('&');
            }
            return _urlPath;
        }

        /// <summary>
        /// 设置输出缓存属性
        /// </summary>
        /// <param name="isCache"></param>
        public void SetOutCache(bool isCache) 
        {
            // Lets a page method turn output caching on or off before it calls RenderResult, which
            // stores HTML only when this flag is set and a key was prepared.
            isOutCache = isCache;
        }

        #region 模板呈现
        /// <summary>
        /// Set from the OutCache attribute; when true, HTML goes through Utils.ZipHtml before being
        /// cached.
        /// </summary>
        private bool isZipHtml = false;
        /// <summary>
        /// action holds the lowercased method name chosen by ProcessRequest; an empty viewName
        /// defaults to it in RenderResult.
        /// </summary>
        public string action = string.Empty;
        public string viewName = string.Empty;
        /// <summary>
        /// 渲染页面
        /// </summary>
        public void RenderResult()
        {
            // Renders the view with an empty anonymous model.
            RenderResult(new { });
        }

        public void RenderResult(out string oResult)
        {
            RenderResult(new { }, out oResult);
        }

        /// <summary>
        /// 渲染页面
        /// </summary>
        public void RenderResult<T>(T pageModel)
        {
            if (this.viewName == string.Empty)
            {
                this.viewName = this.action;
            }
            // Names come from the path without extension and the view, e.g. /news/list.aspx with
            // view list gives the key "QuareNor_Site__news_list__a_list" and the template list.htm
            // under /templets/ and SiteConfig.TempletDir.
            string path = "QuareNor_Site_" + this.fileName.Replace('/', '_') + "__" + "a" + "_" + this.viewName;
            string tplPath = "/templets/" + SiteConfig.TempletDir + "/" + this.viewName + ".htm";

            string oResult = string.Empty;
            if (TplEngine.RenderResult(this.context, path, this.GetUrlPath(), tplPath, pageModel, out oResult))
            {
                // Only a successful render is cached, and it is cached before the page script is
                // appended, so a cache hit in ProcessRequest serves the page without AppendScript
                // output.
                if (this.isOutCache && !string.IsNullOrEmpty(this.outRazorKey))
                {
                    if (isZipHtml)
                    {
                        oResult = Utils.ZipHtml(oResult);
                    }
                    CacheHelper<string>.SetCache(this.outCacheType, this.outRazorKey, oResult, this.outCacheTimeSpace);
                }
            }

            // The script is appended and the response written whether or not rendering succeeded.
            oResult += "\n" + script;
            HandleHelper.GenerateResponse(context, oResult);

            return;
        }

        /// <summary>
        /// 渲染页面
        /// </summary>
        public bool RenderResult<T>(T pageModel, out string oResult)
        {
            if (this.viewName == string.Empty)
            {
                this.viewName = this.action;
            }
            string path = "QuareNor_Site_" + this.fileName.Replace('/', '_') + "__" + "a" + "_" + this.viewName;
            string tplPath = "/templets/" + SiteConfig.TempletDir + "/" + this.viewName + ".htm";

            // Unlike the void overload, this writes nothing and never caches; it returns the
            // render status, with the script already appended to the output.
            bool bResult = TplEngine.RenderResult(this.context, path,this.GetUrlPath(), tplPath, pageModel, out oResult);
            oResult += "\n" + script;
            return bResult;
        }
        #endregion

        #region 对请求页面的处理

        /// <summary>
        /// 检查用户是否已经登录
        /// </summary>
        /// <returns></returns>
        public virtual bool IsLogined()
        {
            // A user counts as logged in when the session holds any value under this key;
            // subclasses can override the check.
            string KeyName = "QuareNor.SessionUser";
            return context.Session[KeyName] != null;
        }

        /// <summary>
        /// 获取User名称
        /// </summary>
        /// <returns></returns>
        public string GetUserName()
        {
            string KeyName = "QuareNor.SessionUser";
            var uName = context.Session[KeyName];
            return uName != null ? uName.ToString() : string.Empty;
        }

        /// <summary>
        /// 获取会话中的用户ID
        /// </summary>
        /// <returns></returns>
        public int GetUserId()
        {
            // -1 means not yet looked up: the id is resolved once per request from the session
            // user name, and 0 is returned when there is no user or the lookup gave -1.
            if (this._userId == -1)
            {
                string uName=this.GetUserName();
                if (uName != string.Empty)
                {
                    this._userId = BaseUser.GetOnlineUserId(uName);
                }
                if (this._userId == -1)
                {
                    this._userId = 0;
                }
            }

            return this._userId;
        }

        /// <summary>
        /// 添加页面脚本
        /// </summary>
        public void AppendScript(string _script)
        {
            if (!string.IsNullOrEmpty(_script))
            {
                // Scripts accumulate in call order and are written after the rendered HTML,
                // separated by a newline.
                this.script += _script;
            }
        }
      
        /// <summary>
        /// 获取请求的数据
        /// </summary>
        public string GetRequest(string key)
        {
            return HandleHelper.GetRequest(context, key);
        }

        /// <summary>
        /// 获取请求的数据为int类型
        /// </summary>
        public int GetRequestForInt(string key)
        {
            int iResult = 0;
            // A missing or non-numeric value yields 0, since TryParse leaves 0 on failure.
            int.TryParse(this.GetRequest(key), out iResult);
            return iResult;
        }

        /// <summary>
        /// 显示错误页
        /// </summary>
        /// <param name="content"></param>
        public void ShowError(string title, string content = null, string gotourl = null)
        {
            // Title and content are escaped before going into the SiteConfig.ErrorFilePath pattern
            // as {0} and {1}, with the return URL as {2}; the redirect is skipped if one is
            // already pending.
            string errTitle = Utils.Escape(title);
            string errContent = string.IsNullOrEmpty(content) ? string.Empty : Utils.Escape(content);
            string errGotourl = string.IsNullOrEmpty(gotourl) ? string.Empty : gotourl;

            string url = string.Format(SiteConfig.ErrorFilePath, errTitle, errContent, errGotourl);
            HandleHelper.Redirect(context, url);
        }

        /// <summary>
        /// 重定向到指定的请求地址
        /// </summary>
        /// <param name="url"></param>
        public void Redirect(string url)
        {
            HandleHelper.Redirect(context, url);
        }

        /// <summary>
        /// 请求数据转换为实体模型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetModel<T>(string prefix = null)
        {
            return HandleHelper.GetModel<T>(context, prefix);
        }



        #endregion

        /// <summary>
        /// 获取请求参数
        /// </summary>
        /// <param name="ignore"></param>
        /// <returns></returns>
        public string GetUrlArguments(params string[] ignore)
        {
            return HandleHelper.GetUrlArguments(context, ignore);
        }

        /// <summary>
        /// 是否设置使用手机路由访问
        /// </summary>
        public bool IsMoblieAndUseMoblie()
        {
            // Mobile detection runs only when the site enables mobile use; otherwise every client
            // counts as non-mobile.
            if (SiteConfig.IsUseMobile)
            {
                return HandleHelper.IsMoblie(context);
            }
            return false;
        }


       
    }
}
