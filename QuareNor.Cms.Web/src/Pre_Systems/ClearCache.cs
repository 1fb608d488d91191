/*
 * Each load clears the whole ASP.NET runtime cache and deletes every file in the Logs/Cache
 * folder. It lists each removed key and file, followed by a total count.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Web.Caching;
using System.IO;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public class ClearCache : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Literal litCacheData;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            StringBuilder builder = new StringBuilder();

            Cache objCache = System.Web.HttpRuntime.Cache;
            IDictionaryEnumerator cacheEnum = objCache.GetEnumerator();
            // The count is taken before anything is removed and is later raised by the number of
            // files, giving the total shown.
            int count = objCache.Count;
            // Keys are collected first and removed in a second loop, so no removal happens while
            // the cache is being enumerated.
            ArrayList al = new ArrayList();
            while (cacheEnum.MoveNext())
            {
                al.Add(cacheEnum.Key);
            }
            foreach (string key in al)
            {
                objCache.Remove(key);
                builder.Append("<span>已清除缓存：" + key + "</span><br />");
            }

            string cache = Utils.GetMapPath(@"~/Logs/Cache");
            // Creating the folder first keeps GetFiles from failing when it is missing;
            // CreateDirectory does nothing when the folder exists.
            Directory.CreateDirectory(cache);
            string[] files = Directory.GetFiles(cache);
            count += files.Length;

            foreach (string str in files)
            {
                File.Delete(str);
                builder.Append("<span>已清除文件：" + str + "</span><br />");
            }

            builder.Append("<span>共清除" + count + "个缓存，已全部清除完毕！</span><br />");
            litCacheData.Text = builder.ToString();
        }
    }
}
