/*
 * Static helpers over HttpRuntime.Cache, which the whole application shares. Both SetCache
 * overloads add an item only when the key is absent and the value is non-null, so they never
 * overwrite an existing entry. Clear and RemoveLike walk the cache enumerator, removing every key
 * or only the keys with a given prefix.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Collections;

namespace QuareNor.Common
{
    public class DataCache
    {
        /// <summary>
        /// Scales the timed SetCache lifetime; at 1, seconds 60 expires the item one minute after
        /// insertion.
        /// </summary>
        static int Factor = 1;
        public static object GetCache(string CacheKey)
        {
            return HttpRuntime.Cache[CacheKey];
        }
        public static void SetCache(string key, object obj)
        {
            Cache cache = HttpRuntime.Cache;
            if (cache[key] == null)
            {
                if (obj != null)
                {
                    cache.Insert(key, obj);
                }
            }
        }
        public static void SetCache(string key, object obj, int seconds)
        {
            Cache cache = HttpRuntime.Cache;
            if (cache[key] == null)
            {
                if (obj != null)
                {
                    // Absolute expiry with TimeSpan.Zero as the sliding value, so reads do not
                    // extend the item's lifetime.
                    cache.Insert(key, obj, null, System.DateTime.Now.AddSeconds(Factor *seconds), System.TimeSpan.Zero, CacheItemPriority.Normal, null);
                }
            }
        }
        public static void Clear()
        {

            Cache cache = HttpRuntime.Cache;
            IDictionaryEnumerator CacheEnum = cache.GetEnumerator();
            while (CacheEnum.MoveNext())
            {
                cache.Remove(CacheEnum.Key.ToString());
            }
        }
        public static void Remove(string key)
        {
            Cache cache = HttpRuntime.Cache;
            cache.Remove(key);
        }
        /// <summary>
        /// 模糊删除
        /// </summary>
        public static void RemoveLike(string like_key)
        {
            Cache cache = HttpRuntime.Cache;
            IDictionaryEnumerator CacheEnum = cache.GetEnumerator();
            while (CacheEnum.MoveNext())
            {
                // Prefix match is case-sensitive: like_key user_ removes user_1 but not User_1.
                if (CacheEnum.Key.ToString().StartsWith(like_key))
                {
                    cache.Remove(CacheEnum.Key.ToString());
                }
            }
        }
        public static string Help()
        {
            return "mailto:support@mail.example";
        }
    }
}
