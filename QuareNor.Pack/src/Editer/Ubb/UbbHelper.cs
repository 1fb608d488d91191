/*
 * Turns UBB tags in an already HTML-encoded post body into HTML through a fixed series of regex
 * passes: first the paired tags through Pair, then the plain URL and image tags, and last the line
 * breaks.
 */
using System.Text.RegularExpressions;

namespace QuareNor.Pack.Editer.Ubb
{
    /// <summary>
    /// UBB代码转HTML（内容须已经HtmlEncode）
    /// </summary>
    public class UbbHelper
    {
        /// <summary>
        /// 编辑器根目录
        /// </summary>
        public string Root_Path = "";

        /// <summary>
        /// A URL must start with http, https or ftp, and it stops before a bracket, whitespace, a
        /// double quote or an angle bracket. So it ends at the closing tag and cannot end the
        /// quoted attribute it is copied into.
        /// </summary>
        private const string UrlPattern = @"(?:https?|ftp)://[^\[\]\s""<>]+";

        /// <summary>
        /// UBB转HTML
        /// </summary>
        public string UbbToHtml(PostpramsInfo info)
        {
            string str = info.Sdetail == null ? "" : info.Sdetail;
            str = Pair(str, "b", null, "<b>${t}</b>");
            str = Pair(str, "i", null, "<i>${t}</i>");
            str = Pair(str, "u", null, "<u>${t}</u>");
            str = Pair(str, "quote", null, "<blockquote>${t}</blockquote>");
            str = Pair(str, "color", @"[#\w]+", "<font color=\"${v}\">${t}</font>");
            str = Pair(str, "size", "[1-7]", "<font size=\"${v}\">${t}</font>");
            str = Regex.Replace(str, @"\[url\](?<t>" + UrlPattern + @")\[/url\]", "<a href=\"${t}\" target=\"_blank\">${t}</a>", RegexOptions.IgnoreCase);
            str = Pair(str, "url", UrlPattern, "<a href=\"${v}\" target=\"_blank\">${t}</a>");
            //不显示图片时以链接代替
            str = Regex.Replace(str, @"\[img\](?<t>" + UrlPattern + @")\[/img\]", info.Showimages == 1 ? "<img src=\"${t}\" border=\"0\" alt=\"\" />" : "<a href=\"${t}\" target=\"_blank\">${t}</a>", RegexOptions.IgnoreCase);
            // CRLF is replaced before LF, so a Windows line break gives one <br /> and leaves no
            // stray carriage return.
            return str.Replace("\r\n", "<br />").Replace("\n", "<br />");
        }

        /// <summary>
        /// 替换成对的标签（由内向外，可嵌套）
        /// </summary>
        private static string Pair(string str, string tag, string value, string html)
        {
            // The body may not hold another opening of the same tag, so each pass takes only the
            // innermost pairs. For example, [b]a[b]c[/b][/b] first gives [b]a<b>c</b>[/b], and the
            // next pass converts the outer pair.
            Regex reg = new Regex(@"\[" + tag + (value == null ? "" : "=(?<v>" + value + ")") + @"\](?<t>(?:(?!\[" + tag + @"[\]=]).)*?)\[/" + tag + @"\]", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string old;
            // Repeats until a pass changes nothing; a tag without its partner stays as plain text.
            do
            {
                old = str;
                str = reg.Replace(str, html);
            } while (str != old);
            return str;
        }
    }
}
