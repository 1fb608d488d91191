/*
 * Administration page for the ASP.NET runtime cache and for the files in ~/Logs/Cache. Page_Load
 * first runs any single-item deletion requested through the "a" and "k" query string values. It
 * then re-renders both listings as HTML into literals, and each listed item links back to this
 * page with those values. The buttons clear all cache entries, delete all cache files, call
 * RevokeMemory to reduce memory use, or unload the app domain. Every change passes through
 * CheckReadOnly first.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    /// <summary>
    /// Pre_Manager:数据缓存清理类
    /// </summary>
    public class Pre_Manager : AdminPager
    {
        protected HtmlForm form1;
        protected Button btnMemory;
        protected Button btnReLoad;
        protected Literal litMemoryStr;
        protected Literal litCacheData;
        protected Button btnCacheData;
        protected Literal litCacheFile;
        protected Button btnCacheFile;

        //类加载函数
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            // "a" selects the action and "k" names its target. Unknown actions are ignored, and
            // the listings are always rebuilt afterwards.
            string action = Request.QueryString["a"] == null ? "" : Request.QueryString["a"].Trim();
            if (action != "")
            {
                switch (action)
                {
                    case "clearcachefile":
                        ClearCacheFile();
                        break;
                    case "clearcachekey":
                        ClearCacheKey();
                        break;
                }
            }

            ShowCacheDatas();
            ShowCacheFiles();
        }

        /// <summary>
        /// btnCacheData按钮事件
        /// </summary>
        protected void btnCacheData_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            Cache objCache = HttpRuntime.Cache;
            System.Collections.IDictionaryEnumerator CacheEnum = objCache.GetEnumerator();

            System.Collections.ArrayList arrCacheKey = new System.Collections.ArrayList();
            // Keys are copied into a list first, so entries are removed only after the cache
            // enumerator has finished walking them.
            while (CacheEnum.MoveNext())
            {
                arrCacheKey.Add(CacheEnum.Key);
            }
            foreach (string cacheKey in arrCacheKey)
            {
                objCache.Remove(cacheKey);
            }
            ShowCacheDatas();
        }

        //清空缓存文件
        protected void btnCacheFile_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            string sPath = Utils.GetMapPath("~/Logs/Cache");
            if (System.IO.Directory.Exists(sPath))
            {
                // GetFiles returns only files directly in the cache folder, so subfolders are left
                // in place.
                string[] files = System.IO.Directory.GetFiles(sPath);
                foreach (string file in files)
                {
                    System.IO.File.Delete(file);
                }
            }
            ShowCacheFiles();
        }

        protected void btnReLoad_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // The message is set first. UnloadAppDomain shuts the application down, and it starts
            // again on the next request.
            litMemoryStr.Text = "应用程序已经重启了";
            HttpRuntime.UnloadAppDomain();
        }

        //清空内存
        protected void btnMemory_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            // A non-empty result from ReduceMemoryFootPrint is treated as an error text, which is
            // both logged and shown.
            string rs = RevokeMemory.ReduceMemoryFootPrint();
            if (rs != "")
            {
                SysManager.LogErrorWriteln(GetType(), rs);
                litMemoryStr.Text = rs;
            }
            else
            {
                litMemoryStr.Text = "当前内存已释放";
            }
        }

        //删除缓存项
        private void ClearCacheKey()
        {
            CheckReadOnly();

            string sUrl = Request.QueryString["k"] == null ? "" : Request.QueryString["k"].Trim();
            Cache objCache = HttpRuntime.Cache;
            if (objCache[sUrl] != null)
            {
                objCache.Remove(sUrl);
            }
        }

        //删除缓存文件
        private void ClearCacheFile()
        {
            CheckReadOnly();

            string file = Request.QueryString["k"] == null ? "" : Request.QueryString["k"].Trim();
            if (file != "")
            {
                // The cache folder is normalised to end in exactly one separator, so a prefix test
                // on "Cache" cannot match a sibling folder such as "CacheOld".
                string cacheDir = System.IO.Path.GetFullPath(Utils.GetMapPath("~/Logs/Cache")).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                string path = System.IO.Path.GetFullPath(Utils.GetMapPath("~/Logs/Cache/" + file));
                // A name such as "../x" resolves outside the cache folder, fails the
                // case-insensitive prefix test, and nothing is deleted.
                if (!path.StartsWith(cacheDir, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
        }

        //显示内存缓存
        private void ShowCacheDatas()
        {
            StringBuilder sb = new StringBuilder();

            //取出当前缓存项并遍历
            Cache objCache = HttpRuntime.Cache;
            System.Collections.IDictionaryEnumerator CacheEnum = objCache.GetEnumerator();
            while (CacheEnum.MoveNext())
            {
                // Each key is written into a clearcachekey link, which Page_Load routes to
                // ClearCacheKey.
                sb.Append("缓存名<b>[" + CacheEnum.Key + "]</b>&nbsp;&nbsp;<b><a title='点击删除' href='?a=clearcachekey&k=" + CacheEnum.Key + "'><img src='../images/cms-ico6.gif' border='0px;'></a></b><br />");
            }

            litCacheData.Text = "当前总数:" + objCache.Count + "<br />" + sb.ToString();
        }

        //显示文件缓存
        private void ShowCacheFiles()
        {
            StringBuilder sb = new StringBuilder();

            string sPath = Utils.GetMapPath("~/Logs/Cache");
            if (System.IO.Directory.Exists(sPath))
            {
                string[] files = System.IO.Directory.GetFiles(sPath);
                foreach (string file in files)
                {
                    string _fileName = Utils.GetFileName(file);
                    // Each file's name becomes the "k" value of a clearcachefile link that
                    // ClearCacheFile resolves inside ~/Logs/Cache.
                    sb.Append("缓存路径<b>[~/Logs/Cache/" + _fileName + "]</b>&nbsp;&nbsp;<b><a title='点击删除' href='?a=clearcachefile&k=" + _fileName + "'><img src='../images/cms-ico6.gif' border='0px;'></a></b><br />");
                }

                litCacheFile.Text = "当前总数:" + files.Length + "<br />" + sb.ToString();
            }
            else
            {
                litCacheFile.Text = "当前总数:0<br />" + sb.ToString();
            }
        }
    }
}
