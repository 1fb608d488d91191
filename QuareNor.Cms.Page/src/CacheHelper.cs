/*
 * Routes cache reads and writes either to a file-backed cache under one directory or to an
 * in-memory data cache, chosen by a type string of "file" or "data". Any other type reads as
 * default(T) and writes nothing. The non-generic class resolves the directory once when the type
 * is initialised, and the shorter generic overloads all default to "data" with no expiry.
 */
using System;
using QuareNor.Cms.Page;
using QuareNor.Common;

namespace QuareNor.Cms.Page
{
    public class CacheHelper
    {
        /// <summary>
        /// 文件缓存目录(后台清除缓存时清空)
        /// </summary>
        public static readonly string cache_path = Utils.GetMapPath("~/Logs/Cache");
    }

    public class CacheHelper<T>
    {
        public static T GetCache(string key)
        {
            return GetCache("data", key);
        }

        public static T GetCache(string type, string key)
        {
            if (type == "file")
            {
                return FileCache<T>.GetCache(QuareNor.Cms.Page.CacheHelper.cache_path,key);
            }
            else if (type == "data")
            {
                return (T)DataCache.GetCache(key);
            }
            return default(T);
        }

        public static void SetCache(string key, T entry)
        {
            SetCache("data", key, entry, 0);
        }

        public static void SetCache(string key, T entry, int timeSpace)
        {
            SetCache("data", key, entry, timeSpace);
        }

        public static void SetCache(string type, string key, T entry, int timeSpace)
        {

            if (type == "file")
            {
                // A zero or negative timeSpace means no expiry, so the file entry gets
                // DateTime.MaxValue; a positive value is added as minutes, so 30 expires half an
                // hour after the write.
                if (timeSpace <= 0)
                {
                    FileCache<T>.SetCache(QuareNor.Cms.Page.CacheHelper.cache_path, key, entry, DateTime.MaxValue);
                }
                else
                {
                    FileCache<T>.SetCache(QuareNor.Cms.Page.CacheHelper.cache_path, key, entry, DateTime.Now.AddMinutes(timeSpace));
                }
            }

            if (type == "data")
            {
                if (timeSpace <= 0)
                {
                    DataCache.SetCache(key, entry);
                }
                else
                {
                    DataCache.SetCache(key, entry, timeSpace);
                }
            }  

        }
    }
}
