/*
 * Holds one RSS entry's title, link, description and publication date, all as plain settable
 * strings.
 */
namespace Pelnolia.Pack.Rss
{
    /// <summary>
    /// Rss条目
    /// </summary>
    public class Item
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public string Description { get; set; }
        public string PubDate { get; set; }
    }
}
