/*
 * Downloads an RSS feed over HTTP and copies its items into an in-memory Channel when the server
 * reports a change newer than the caller's cutoff date. It can then write that channel back out as
 * an RSS 2.0 file along with a stylesheet. Read fills Channel.Items, and Write serializes Channel
 * with titles and links escaped and descriptions in CDATA. WriteCss saves the stylesheet that the
 * written file links to by a relative name, so both files should go to the same folder.
 */
using System;
using System.Text;
using System.Net;
using System.Xml;
using System.IO;
using System.Security;

namespace Pelnolia.Pack.Rss
{
    /// <summary>
    /// Rss源
    /// </summary>
    public class Feed
    {
        private string _url;
        /// <summary>
        /// RSS地址
        /// </summary>
        public string url 
        {
           get { return _url; }
           set { _url=value; }
        }
        /// <summary>
        /// Taken from the response's Last-Modified header during Read; it stays DateTime.MinValue
        /// until the first Read.
        /// </summary>
        private DateTime _lastModiFied ;
        public DateTime LastModiFied { get { return _lastModiFied; } }
        /// <summary>
        /// Write-only cutoff date: Read parses items only when Last-Modified is later than this
        /// value.
        /// </summary>
        private DateTime _lastRssDate;
        public DateTime LastRssDate { set { _lastRssDate = value; } }
        public Channel Channel { get { return channel; } }
        /// <summary>
        /// Read appends to this list without clearing it, so each Read that passes the date check
        /// adds its items again.
        /// </summary>
        private Channel channel = new Channel();

        public Feed()
        { }

        public Feed(string url,DateTime dt)
        {
            _url = url;
           _lastRssDate=dt;
        }
        /// <summary>
        /// 读取RSS文件解析到XmlDocument对象中
        /// </summary>
        public  void Read()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader does not fetch external DTDs or entities that the feed
            // refers to.
            doc.XmlResolver = null;

            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(_url);
            // The timeout is in milliseconds, so GetResponse gives up after 20 seconds with a
            // WebException.
            Request.Timeout = 20000;
            Request.UserAgent = @"Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 2.0.40607; .NET CLR 1.1.4322)";
            Stream st;

           // This call sits outside the try: if GetResponse throws, there is no response to close,
           // and the exception leaves Read.
           HttpWebResponse Response = (HttpWebResponse)Request.GetResponse();
            try
            {
                // HttpWebResponse returns the current time when the header is absent, and that
                // value then passes the date check below.
                _lastModiFied = Response.LastModified;
                st = Response.GetResponseStream();

                //对于用grb2312编码的字符流做编码转换

                if (Get_CH(Response.Headers["Content-Type"].ToString()) == "GBK")
                {
                    // The bytes are decoded as GB2312 before the parser sees them, instead of
                    // letting the parser pick an encoding from the stream.
                    StreamReader Reader = new StreamReader(st, Encoding.GetEncoding("GB2312"));
                    doc.Load(Reader);
                }
                else
                {
                    doc.Load(st);
                }
            }
            finally
            {
                // The document is fully loaded by this point, so closing the response, and the
                // stream with it, loses nothing. The finally block also closes it when loading
                // throws.
                Response.Close();
            }
            if (_lastRssDate < _lastModiFied)//RSS订阅源更新
            {
                
                // Only item elements that are direct children of the first channel element are
                // read. A document with no channel element throws NullReferenceException here.
                XmlNodeList nlist = doc.DocumentElement["channel"].SelectNodes("item");
                int nitems = nlist.Count;

    

                Item tItem;
                foreach (XmlNode node in nlist)
                {
                     tItem = new Item();
                    // Single quotes are doubled in title, link and description. A missing element
                    // makes SelectSingleNode return null, and Read then throws.
                    tItem.Title = node.SelectSingleNode("title").InnerText.Replace("'","''");
                    tItem.Link = node.SelectSingleNode("link").InnerText.Replace("'", "''");
                    tItem.Description = node.SelectSingleNode("description").InnerText.Replace("'", "''");
                    // A missing pubDate throws inside this try, and the value falls back to
                    // Last-Modified formatted with the current culture.
                    try
                    {
                        tItem.PubDate = node.SelectSingleNode("pubDate").InnerText;
                    }
                    catch
                    {
                        tItem.PubDate = _lastModiFied.ToString();
                    }
                    channel.Items.Add(tItem);
                }
            }
        }

        public void WriteCss(string path)
        {

            // A path ending in rsstyle.css is used as given; any other path is taken as a folder,
            // so C:\feeds becomes C:\feeds\rsstyle.css.
            string fileName= path.EndsWith("rsstyle.css") ? path : path + "\\rsstyle.css";
            StreamWriter sw = new StreamWriter(fileName,
                false, Encoding.UTF8);
            sw.Write(Css);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// The selectors name RSS elements directly, so a browser opening the file from Write can
        /// style the raw XML through its xml-stylesheet instruction.
        /// </summary>
        public string Css {
            get {
                return @"
                channel
                {
	                font-size: 14pt;
	                background: white;
	                margin: 10px;
	                width: 100%;
	                font-family: 宋体, 新宋体, verdana, arial, helvetica, sans-serif;
                }

                managingEditor, webMaster, title, link, description, copyright, lastBuildDate, pubDate 
                { 
	                display: block; font-size: medium; 
                }

                rss, item title, item link, item description, item 
                {
	                display: block;
	                font-weight: normal;
	                font-size: 12pt;
	                background-image: none;
	                margin: 5px;
	                background-color: #ffffcc;
                }

                image, image title, image height, image width, image url, category, ttl, generator, guid, language, docs, comments,pubDate
                { 
	                display: none; 
                }

                channel
                {
	                padding-right: 10px;
	                padding-left: 10px;
	                padding-bottom: 10px;
	                margin: 0px auto;
	                width: 100%;
	                padding-top: 10px;
	                text-align: center;
                }

                item
                {
	                padding-right: 10px;
	                display: block;
	                padding-left: 10px;
	                font-size: small;
	                padding-bottom: 10px;
	                margin: 20px 0px;
	                width: 80%;
	                line-height: 150%;
	                padding-top: 10px;
	                border-bottom: red 1px solid;
	                text-align: left;
                }

                channel title
                {
	                display: block;
	                font-weight: bold;
	                font-size: large;
	                z-index: 1;
	                position: relative;
	                height: auto;
                }

                item title { font-weight: bold; font-size: 16px; display: block; height: auto; position: relative; z-index: 1}
                item link { margin-bottom: 9pt; }
                link { display: block; color: blue; text-decoration: underline; }
                info { display: block; margin: 3em 4em 3em 4em; color: Black; background: #FFFACD; border: solid #CCCC66 2px; text-align: center; padding: 1.5em; font-family: mono; font-size: small; }
                "; }
        }
        /// <summary>
        /// 写XML文档到路径
        /// </summary>
        /// <param name="filePath"></param>
        public void Write(string filePath)
        {
            // Passing false overwrites any existing file, and UTF-8 matches the encoding named in
            // the declaration written next.
            StreamWriter sw = new StreamWriter(filePath,
                false, Encoding.UTF8);
            int items = channel.Items.Count;
            sw.WriteLine(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>");
            sw.WriteLine(@"<?xml-stylesheet type=""text/css"" href=""rsstyle.css""?>");
            sw.WriteLine(@"<rss version=""2.0"">");
            sw.WriteLine(@"<channel>");
            sw.WriteLine(@"<title>" + SecurityElement.Escape(channel.Title) + "</title>");
            sw.WriteLine(@"<link>" + SecurityElement.Escape(channel.Link) + "</link>");
    
            for (int i = 0; i < items; i++)
            {
            sw.WriteLine(@"<item>");
            sw.WriteLine(@"<title>" + SecurityElement.Escape(channel.Items[i].Title) + "</title>");
            sw.WriteLine(@"<link>" + SecurityElement.Escape(channel.Items[i].Link) + "</link>");
            // CDATA keeps HTML markup in descriptions unescaped, and CDataText handles the one
            // sequence that would end the section.
            sw.WriteLine(@"<description><![CDATA[" + CDataText(channel.Items[i].Description) + "]]></description>");
            sw.WriteLine(@"<pubDate>" + SecurityElement.Escape(channel.Items[i].PubDate) + "</pubDate>");
            sw.WriteLine(@"</item>");
            }
            sw.WriteLine(@"</channel>");
            sw.WriteLine(@"</rss>");
           
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Splits each ]]&gt; so it cannot close the section early: a]]&gt;b becomes
        /// a]]]]&gt;&lt;![CDATA[&gt;b, which reads back as a]]&gt;b. Null is returned unchanged.
        /// </summary>
        private static string CDataText(string s)
        {
            return s == null ? s : s.Replace("]]>", "]]]]><![CDATA[>");
        }

        /// <summary>
        /// Returns everything after the first charset=, matched case-sensitively. For example,
        /// text/xml; charset=GBK gives Start 18 and returns GBK. With no charset, IndexOf gives -1,
        /// so Start is 7 and the text from index 7 on is returned.
        /// </summary>
        private string Get_CH(string s)
        {
            int Start;
            Start=s.IndexOf("charset=")+8;

            return s.Substring(Start,s.Length-Start);

        }
    }
}
