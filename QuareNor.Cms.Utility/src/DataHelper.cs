using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Caching;
using LitJson;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Utility
{
    /// <summary>
    /// 前台与处理程序共用的数据帮助
    /// </summary>
    public class DataHelper
    {
        #region JSON
        /// <summary>
        /// DataTable 转成 [{"列名":值,...},...]
        /// </summary>
        public static string DataTableToJson(DataTable dt)
        {
            return JsonMapper.ToJson(ToList(dt));
        }

        /// <summary>
        /// DataSet 转成 {"表名":[...],...}
        /// </summary>
        public static string DataSetToJson(DataSet ds)
        {
            Dictionary<string, object> tables = new Dictionary<string, object>();
            foreach (DataTable dt in ds.Tables)
            {
                // Each table becomes one key holding its rows as a list, for example
                // {"news":[{"id":1}]}.
                tables[dt.TableName] = ToList(dt);
            }
            return JsonMapper.ToJson(tables);
        }

        /// <summary>
        /// Shared by both JSON methods. It builds one dictionary per row, keyed by column name, in
        /// column order.
        /// </summary>
        private static List<Dictionary<string, object>> ToList(DataTable dt)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            foreach (DataRow dr in dt.Rows)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                foreach (DataColumn dc in dt.Columns)
                {
                    // DBNull becomes null, so JsonMapper writes JSON null rather than an object.
                    row[dc.ColumnName] = dr[dc] is DBNull ? null : dr[dc];
                }
                rows.Add(row);
            }
            return rows;
        }
        #endregion

        #region 会员
        /// <summary>
        /// 会员是否已登录
        /// </summary>
        public static bool IsUserLogined()
        {
            // Relies on GetOnlineUserName returning an empty string, never null, when no member is
            // in session.
            return GetOnlineUserName() != "";
        }

        /// <summary>
        /// 已登录会员的用户名（会话 QuareNor_User），未登录返回空
        /// </summary>
        public static string GetOnlineUserName()
        {
            // The null-conditional operator covers requests that have no session state, which then
            // count as not logged in.
            object userName = HttpContext.Current.Session?[KeyFlags.SessionUser];
            return userName == null ? "" : userName.ToString();
        }
        #endregion

        #region 请求
        /// <summary>
        /// 获取 QueryString 或 Form 的值，无则返回空
        /// </summary>
        public static string GetRequest(string key)
        {
            HttpRequest request = HttpContext.Current.Request;
            // The query string wins over the form. With ?id=1 in the URL and id=2 in the posted
            // form, the result is 1.
            string value = request.QueryString[key] ?? request.Form[key];
            // Missing keys give an empty string, so callers can test against the empty string
            // without a null check.
            return value == null ? "" : value.Trim();
        }

        /// <summary>
        /// 获取 Form 的值，无则返回空
        /// </summary>
        public static string GetFormString(string key)
        {
            string value = HttpContext.Current.Request.Form[key];
            return value == null ? "" : value.Trim();
        }

        /// <summary>
        /// 过滤SQL字符串中的单引号
        /// </summary>
        public static string SqlFilter(string str)
        {
            return StringHelper.SqlFilter(str);
        }
        #endregion

        #region 模板
        /// <summary>
        /// 当前模板目录下动态页的路径
        /// </summary>
        public static string GetDynamicFile(string path)
        {
            // With TempletDir default, the path /news/list.aspx becomes
            // /templets/default/news/list.aspx. The leading slash is stripped so it is not
            // doubled.
            return "/templets/" + WebConfig.TempletDir + "/" + path.TrimStart('/');
        }

        /// <summary>
        /// 当前模板目录下控件的路径
        /// </summary>
        public static string GetControlFile(string path)
        {
            return GetDynamicFile(path);
        }

        /// <summary>
        /// 读取文件内容并缓存，文件改动时缓存失效
        /// </summary>
        public static string GetCacheFile(string path)
        {
            // The cache key includes the path, so each file gets its own entry.
            string key = "QuareNor_File_" + path;
            object content = DataCache.GetCache(key);
            if (content == null)
            {
                string file = Utils.GetMapPath(path);
                content = Utils.ReadFile(file);
                // The CacheDependency on the physical file evicts the entry when the file changes,
                // so the next call reads the file again.
                HttpRuntime.Cache.Insert(key, content, new CacheDependency(file));
            }
            return content.ToString();
        }

        /// <summary>
        /// 缓存文件内容作格式串，{0} 处填入 arg
        /// </summary>
        public static string GetCacheFile(string path, string arg)
        {
            // The file content is the format string. Any literal brace in the file must be doubled
            // ({{ or }}), or string.Format throws FormatException.
            return string.Format(GetCacheFile(path), arg);
        }
        #endregion

        #region 页面片段
        /// <summary>
        /// 版权信息HTML
        /// </summary>
        public static string CreateCopyright(string shortName, string version)
        {
            // shortName, version and the site name go into the HTML as given, with no encoding.
            return "Powered by <strong>" + shortName + "</strong> <em>" + version + "</em> &copy; " + WebConfig.SiteName;
        }

        /// <summary>
        /// 指定分类的友情链接，以 splitString 分隔
        /// </summary>
        public static string CreateFriendLink(int classId, string splitString)
        {
            return new FriendLink().CreateLinks(classId, splitString);
        }

        /// <summary>
        /// DataTable 转成下拉列表项，值等于 selectedValue 的项选中
        /// </summary>
        public static List<Model_ListItem> GetItemList(DataTable dt, string textName, string valueName, string selectedValue = "")
        {
            List<Model_ListItem> list = new List<Model_ListItem>();
            foreach (DataRow dr in dt.Rows)
            {
                Model_ListItem item = new Model_ListItem(dr[textName].ToString(), dr[valueName].ToString());
                // Exact, case-sensitive string comparison. With the default empty selectedValue,
                // only items whose value is empty are selected.
                item.Selected = item.Value == selectedValue;
                list.Add(item);
            }
            return list;
        }
        #endregion
    }
}
