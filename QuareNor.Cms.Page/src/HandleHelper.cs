/*
 * Static helpers that sit between an ASP.NET request and the page handlers. They read and convert
 * request values, bind them to method parameters or model properties, write text or byte responses
 * with an empty 204 fallback, issue redirects and set list-item formats on a LargePager.
 * SiteHandler calls GetParameters before invoking a page method and uses GetRequest, GetModel,
 * Redirect and GenerateResponse on the page's behalf. No method keeps state; each works only on
 * the HttpContext it is given.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Page
{
    public class HandleHelper
    {
        /// <summary>
        /// 获取请求的数据
        /// </summary>
        public static string GetRequest(HttpContext context, string key)
        {            
            // The query string wins over the form when both carry the key, and the value is
            // trimmed; a missing key and one holding only spaces both end up as an empty string.
            if (context.Request.QueryString[key] != null) 
            {
                return context.Request.QueryString[key].Trim();
            }
            else if (context.Request.Form[key] != null) 
            {
                return context.Request.Form[key].Trim();
            }         
            return string.Empty;
        }

        #region 高级扩展
        /// <summary>
        /// 获取参数转换为字符串，并且过滤指定的参数
        /// </summary>
        public static string GetUrlArguments(HttpContext context, params string[] ignore) 
        {
            // Rebuilds the query string without the ignored keys, e.g. ?a=1&b=2&c=3 with ignore
            // "b" gives "a=1&c=3"; keys are matched exactly and with case, and values are written
            // back in their decoded form.
            if(context.Request.QueryString.Count>0){
                int ignoreLen=ignore.Length;
                bool filtered;//是否为忽略的参数
                
                StringBuilder sbKey = new StringBuilder();
                foreach (string key in context.Request.QueryString.Keys)
                {                     
                    filtered = false;
                    if (ignoreLen > 0)
                    {
                        foreach (string item in ignore)
                        {
                            if (item == key) 
                            {
                                filtered = true;
                                break;
                            }
                        }
                    }

                    if (!filtered) 
                    {
                        sbKey.AppendFormat("&{0}={1}", key, context.Request.QueryString[key]);
                    }
                }
                // Every pair is written with a leading '&', so trimming the start drops only the
                // first one.
                return sbKey.ToString().TrimStart('&');
            }          

            return string.Empty;
        }

        /// <summary>
        /// 获取方法参数
        /// </summary>
        public static object[] GetParameters(HttpContext context,MethodInfo methodInfo) 
        {
            // Binds each parameter by name to the value from GetRequest and returns the arguments
            // in declaration order, or null for a method without parameters; SiteHandler passes
            // that null on to the invoker and skips it when building cache keys.
            int len = methodInfo.GetParameters().Length;
            if (len > 0)
            {
                object[] objParams = new object[len];

                string val;
                object obj;
                int index = 0;
                foreach (var item in methodInfo.GetParameters())
                {
                    obj = null;
                    val = HandleHelper.GetRequest(context, item.Name);
                    try
                    {
                        if (val == string.Empty)
                        {
                            // A missing value takes the declared default when there is one
                            // (reflection reports DBNull for parameters without a default), else a
                            // zero-initialised value type, else null.
                            if (item.DefaultValue != null && !Convert.IsDBNull(item.DefaultValue))
                            {
                                obj = item.DefaultValue;
                            }
                            else if (item.ParameterType.IsValueType)
                            {
                                obj = Activator.CreateInstance(item.ParameterType);
                            }
                            else
                            {
                                obj = null;
                            }
                        }
                        else
                        {
                            // Arrays come from comma-separated values converted element by
                            // element, so ids=1,2,3 for an int[] parameter gives {1,2,3}.
                            if (item.ParameterType.IsArray)
                            {
                                Type lx = item.ParameterType.GetElementType();
                                string[] vals = val.Split(',');
                                Array arr = Array.CreateInstance(lx, vals.Length);
                                for (int i = 0; i < vals.Length; i++)
                                {
                                    arr.SetValue(Convert.ChangeType(vals[i], lx), i);
                                }
                                obj = arr;
                            }
                            else
                            {
                                obj = Convert.ChangeType(val, item.ParameterType);
                            }
                        }
                    }
                    catch
                    {
                        // Any conversion failure, including one bad array element, falls back to
                        // the type's zero value or null, so id=abc for an int parameter arrives as
                        // 0.
                        if (item.ParameterType.IsValueType)
                        {
                            obj = Activator.CreateInstance(item.ParameterType);
                        }
                        else
                        {
                            obj = null;
                        }
                    }
                    objParams[index] = obj;
                    index++;
                }
                return objParams;
            }

            return null;
        }

        /// <summary>
        /// 请求数据转换为实体模型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetModel<T>(HttpContext context, string prefix = null)
        {
            // Holds the property being converted so the catch block can log which field failed.
            string curField = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(prefix))
                {
                    prefix = string.Empty;
                }

                // Fills a new T from request values named prefix plus property name, e.g. prefix
                // "m_" maps field m_Title to Title; context.Request looks through query string,
                // form, cookies and server variables.
                PropertyInfo[] pinfos = typeof(T).GetProperties();
                T ct = Activator.CreateInstance<T>();
                for (int index = 0; index < pinfos.Length; index++)
                {
                    PropertyInfo p = pinfos[index];
                    Type ltp = p.PropertyType;
                    string val = context.Request[prefix + p.Name];
                    curField = p.Name;
                    // Value-type properties keep their initial value when the field is absent, and
                    // Nullable<T> properties are converted to the underlying type; reference-type
                    // properties are always assigned, so an absent field sets them to null.
                    if (ltp.IsValueType)
                    {
                        if (val != null)
                        {
                            object newVal = Convert.ChangeType(val, Nullable.GetUnderlyingType(ltp) ?? ltp);
                            p.SetValue(ct, newVal, null);
                        }
                    }
                    else
                    {
                        object newVal = Convert.ChangeType(val, ltp);
                        p.SetValue(ct, newVal, null);
                    }
                }

                return ct;
            }
            catch
            {
                // Any failure is logged with the field name and the whole model is discarded, so
                // callers get null for class types and a default value for structs.
                SysManager.LogErrorWriteln(typeof(HandleHelper), "字段" + curField + "处出现转换错误！");
                return default(T);
            }
        }

        /// <summary>
        /// 获取表单属性为字典
        /// </summary>
        public static Dictionary<string, object> GetDictionary(HttpContext context,string dataPrefix,string typePrefix) 
        {
            // Collects form fields whose names start with dataPrefix, typed by a companion field
            // named typePrefix plus the rest of the name; fields without a companion type are left
            // out. The key keeps the data prefix, e.g. d_age=30 with t_age=integer gives ["d_age"]
            // = 30 as an int.
            Dictionary<string, object> dicResult = new Dictionary<string, object>();
            int len = context.Request.Form.Keys.Count;
            for (int i = 0; i < len; i++) 
            {
                if (context.Request.Form.Keys[i].StartsWith(dataPrefix))
                {
                    string key = context.Request.Form.Keys[i].Substring(dataPrefix.Length);
                    string val = context.Request.Form[context.Request.Form.Keys[i]];

                    string type = context.Request.Form[typePrefix + key];
                    if (!string.IsNullOrEmpty(type))
                    {
                        // Only "integer", "decimal" and "datetime" are converted; any other
                        // non-empty type keeps the raw string, and a value that fails to convert
                        // throws to the caller.
                        if (type == "integer")
                        {
                            dicResult.Add(context.Request.Form.Keys[i], Convert.ToInt32(val));
                        }
                        else if (type == "decimal")
                        {
                            dicResult.Add(context.Request.Form.Keys[i], Convert.ToDecimal(val));
                        }
                        else if (type == "datetime")
                        {
                            dicResult.Add(context.Request.Form.Keys[i], Convert.ToDateTime(val));
                        }
                        else
                        {
                            dicResult.Add(context.Request.Form.Keys[i], val);
                        }
                    }                    
                }
            }
            return dicResult;
        } 


        /// <summary>
        /// 判断是否为手机访问
        /// </summary>
        public static bool IsMoblie(HttpContext context)
        {
            //获取客户端信息
            string userAgent = context.Request.UserAgent;//可以伪造
            // Falls back to the raw header when the parsed UserAgent is empty; with no agent at
            // all the request counts as not mobile.
            if (string.IsNullOrEmpty(userAgent))
            {
                userAgent = context.Request.Headers["user-agent"];
            }
            if (string.IsNullOrEmpty(userAgent)) 
            {
                return false;
            }

            //过滤手机信息
            userAgent = userAgent.ToLower();
            // After lowercasing, any single token found anywhere in the agent string is enough to
            // return true.
            if (userAgent.Contains("mobile")
                || userAgent.Contains("mobi")
                || userAgent.Contains("nokia")
                || userAgent.Contains("samsung")
                || userAgent.Contains("sonyericsson")
                || userAgent.Contains("mot")
                || userAgent.Contains("blackberry")
                || userAgent.Contains("lg")
                || userAgent.Contains("htc")
                || userAgent.Contains("j2me")
                || userAgent.Contains("ucweb")
                || userAgent.Contains("opera mini")
                || userAgent.Contains("mobi")
                || userAgent.Contains("android")
                || userAgent.Contains("iphone"))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region 响应输出
        public static void GenerateResponse(HttpContext context,string str)
        {
            // Text is written only for a non-null string while no redirect is pending and the
            // client is still connected, and an empty string still takes this path; otherwise the
            // body is cleared and a 204 with zero length is sent.
            if ((str != null && !context.Response.IsRequestBeingRedirected) && context.Response.IsClientConnected)
            {
                context.Response.Write(str);
                return;
            }

            context.Response.AppendHeader("Content-Length", "0");
            context.Response.ClearContent();
            context.Response.StatusCode = 204;
        }

        public static void GenerateResponse(HttpContext context, byte[] buffer)
        {
            if ((buffer != null && !context.Response.IsRequestBeingRedirected) && context.Response.IsClientConnected)
            {
                // Content-Length comes from the buffer and the bytes go straight to the output
                // stream, so they must already be in the client's encoding, as GetTextBuffer
                // produces.
                context.Response.AppendHeader("Content-Length", buffer.Length.ToString());
                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                return;
            }
           
            context.Response.AppendHeader("Content-Length", "0");
            context.Response.ClearContent();
            context.Response.StatusCode = 204;
        }


        /// <summary>
        /// 获取指定文件的二进制数据
        /// </summary>
        public static byte[] GetFileBuffer(HttpContext context, string fileUrl)
        {

            // Maps the virtual path to disk and reads the whole file into memory; a missing file
            // yields null, which GenerateResponse turns into a 204.
            string filePath = context.Server.MapPath(fileUrl);
            if (File.Exists(filePath))
            {
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                byte[] bufferHtml = new byte[fs.Length];
                fs.Read(bufferHtml, 0, (int)fs.Length);
                fs.Close();

                return bufferHtml;
            }
            return null;
        }

        /// <summary>
        /// 获取文本字符串的二进制数据
        /// </summary>
        public static byte[] GetTextBuffer(HttpContext context, string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                // Converts the text from UTF-16 into the response's current ContentEncoding, so
                // that encoding must be set before the call; null or empty text returns null.
                byte[] buffer = System.Text.Encoding.Unicode.GetBytes(str);
                byte[] buffer2 = System.Text.Encoding.Convert(Encoding.Unicode, context.Response.ContentEncoding, buffer);

                return buffer2;
            }
            return null;
        }

        /// <summary>
        /// 重定向URL
        /// </summary>
        /// <param name="url"></param>
        public static void Redirect(HttpContext context, string url)
        {
            // A pending redirect is left alone, so only the first redirect in a request takes
            // effect.
            if (context.Response.IsRequestBeingRedirected)
            { return; }
            // Passing false avoids aborting the thread; CompleteRequest then skips the remaining
            // pipeline events, but code after this call in the caller still runs.
            context.Response.Redirect(url, false);
            context.ApplicationInstance.CompleteRequest();
        }
        #endregion

        #region 针对CSS的样式的定制
        public static void InitCssPager(LargePager lPager) 
        {
            // Wraps every pager part in a list item; the current page and inactive links become
            // disabled items with a javascript:; link.
            lPager.FirstLinkFormat = "<li><a href=\"{0}\">{1}</a></li>";
            lPager.PrevLinkFormat = "<li><a href=\"{0}\">{1}</a></li>";
            lPager.NextLinkFormat = "<li><a href=\"{0}\">{1}</a></li>";
            lPager.LastLinkFormat = "<li><a href=\"{0}\">{1}</a></li>";
            lPager.ItemLinkFormat = "<li><a href=\"{0}\">{1}</a></li>";
            lPager.CurrFormat = "<li class='disabled'><a href=\"javascript:;\">{0}</a></li>";
            lPager.NoneFormat = "<li class='disabled'><a href=\"javascript:;\">{0}</a></li>";
            lPager.DataCountFormat = "<li><a href=\"javascript:;\">({0})</a></li>";
            lPager.PageCountFormat = "<li><a href=\"javascript:;\">共{0}页</a></li>";
        }
        #endregion

    }
}
