using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 外部缓存属性类
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class OutCacheAttribute : Attribute
    {
        /// <summary>
        /// 缓存类型 data=数据类型 html=HTML类型
        /// </summary>
        public string CacheType = "data";
        /// <summary>
        /// 缓存时间设置(秒) 0-永久缓存
        /// </summary>
        public int TimeSpace = 0;
        /// <summary>
        /// 压缩HTML缓存
        /// </summary>
        public bool IsZipHtml = false;

        /// <summary>
        /// 初始化
        /// </summary>
        public OutCacheAttribute()
        {
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_CacheType">缓存类型 data=数据类型 html=HTML类型</param>
        public OutCacheAttribute(string _CacheType)
        {
            // Stored as given, without a check. The documented values are "data" and "html".
            // TimeSpace stays 0, which its own comment defines as a permanent cache.
            CacheType = _CacheType;
        }
    }
}
