using System.Collections.Generic;

namespace Pelnolia.Pack.Rss
{
    /// <summary>
    /// Rss频道
    /// </summary>
    public class Channel
    {
        /// <summary>
        /// 频道标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 频道地址
        /// </summary>
        public string Link { get; set; }
        /// <summary>
        /// 频道条目
        /// </summary>
        public List<Item> Items { get; } = new List<Item>();
    }
}
