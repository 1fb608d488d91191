/*
 * Static helpers that pull parts out of HTML text with regular expressions: the opening tags of a
 * given name, whole balanced elements with a leading attribute, an attribute value from the first
 * tag, and the inner HTML of an element. Each method works only on the string it is given, and
 * they share no state. On null or blank input the array methods return a one-element array holding
 * a message, and the string methods return a message string rather than throwing, so a caller
 * can't tell the message from a real match by type.
 */
using System;
using System.Text.RegularExpressions;

namespace Pelnolia.Common
{
    /// <summary>
    /// 正则匹配HTML文档标记
    /// 版本：0.02(初级版本)
    /// </summary>
    public class RegHtml
    {
        /// <summary>
        /// 匹配普通单标记
        /// </summary>
        /// <param name="str">要匹配的完整字符串</param>
        /// <param name="flag">匹配的标记名，如：span</param>
        /// <returns>匹配到的字符数组集合</returns>
        /// <example>示例：string[] array=匹配单标记(str, "span");返回：<span>标记内容</span>;</example>
        public static string[] MatcheSinglelines(string str, string flag)
        {
            if ((str == null) || (str.Trim() == "")) return new string[] { "(1)字符串为空，没有找到匹配的字符串！" };
            // The lazy [\s\S]*? stops at the first '>', so each match runs from '<' plus the name
            // to the next '>'. flag goes into the pattern as it is, with no word boundary, so its
            // characters act as regex syntax and "span" also matches "<spanx>".
            Regex reg = new Regex(@"<" + flag + @"[\s\S]*?>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mth = reg.Matches(str);
            // The array is sized to the match count, so no match gives an empty array, not the
            // message.
            string[] tempArray = new string[mth.Count];
            int i = 0;
            foreach (Match ma in mth)
            {
                tempArray[i] = ma.Groups[0].Value;
                i += 1;
            }
            return tempArray;
        }

        /// <summary>
        /// 匹配html中的复杂的标记
        /// </summary>
        /// <param name="str">要匹配的完整字符串</param>
        /// <param name="flag">要匹配的标记名，如：a</param>
        /// <param name="specialCode">自负类型标记，一般为有href属性的标记</param>
        /// <returns>匹配到的字符数组集合</returns>
        /// <example>示例：string[] array=匹配单标记(str, "script", "src");返回：<script src="...">标记内容</script>;</example>
        public static string[] MatcheComplexs(string str, string flag, string specialCode)
        {
            if ((str == null) || (str.Trim() == "")) return new string[] { "(2)字符串为空，没有找到匹配的字符串！" };

            // {0} takes the tag name and {1} takes specialCode, which must follow the name with
            // only whitespace between: "script"/"src" matches "<script src=...>" but not "<script
            // type=x src=...>". Inner same-name tags push Open and closing tags pop it, and
            // (?(Open)(?!)) rejects a candidate with unclosed tags. For "<div><div>a</div></div>"
            // the whole string is one match. The x option ignores the pattern's spaces and #
            // notes, and s lets '.' cross lines.
            string pattern = @"(?isx)
                      <({0})\b\s*{1}\s*[^>]*>         #开始标记“<tag...>”
                          (?>                         #分组构造，用来限定量词“*”修饰范围 
                              <\1[^>]*>  (?<Open>)    #命名捕获组，遇到开始标记，入栈，Open计数加1
                          |                           #分支结构
                              </\1>  (?<-Open>)       #狭义平衡组，遇到结束标记，出栈，Open计数减1
                          |                           #分支结构
                              (?:(?!</?\1\b).)*       #右侧不为开始或结束标记的任意字符
                          )*                          #以上子串出现0次或任意多次
                          (?(Open)(?!))               #判断是否还有'OPEN'，有则说明不配对，什么都不匹配
                      </\1>                           #结束标记“</tag>”
                     ";
            // Regex.Escape makes both names match literally, and an empty specialCode adds nothing
            // to the pattern.
            Regex reg = new Regex(string.Format(pattern,
                Regex.Escape(flag), Regex.Escape(specialCode)), RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mth = reg.Matches(str);
            string[] tempArray = new string[mth.Count];
            int i = 0;

            foreach (Match ma in mth)
            {
                tempArray[i] = ma.Groups[0].Value;
                i += 1;
            }
            return tempArray;
        }

        /// <summary>
        /// 匹配指定标记中的属性值
        /// </summary>
        /// <param name="str">标记，如：<a href='...'>内容</a></param>
        /// <param name="property">属性，如：href</param>
        /// <returns>返回匹配到的属性值</returns>
        public static string MatcheValues(string str, string property)
        {
            if ((str == null) || (str.Trim() == "")) return "(3)字符串为空，没有找到匹配的字符串！";

            // The quoted search looks only at the first tag, up to its '>'. A string with no '>',
            // or one starting with '>', returns "".
            int index = str.IndexOf(">");
            if (index > 0)
            {
                string tempStr = str.Substring(0, index + 1);
                // In this verbatim string "" is one quote, so the class matches a single quote,
                // '|' or a double quote. For "<a href='x.htm'>" and "href" the match is
                // "href='x.htm'".
                string result = Regex.Match(tempStr, property + @"\s*\=\s*['|\""].+?['|\""]",
                    RegexOptions.Compiled | RegexOptions.IgnoreCase).ToString();

                int indexOne = result.IndexOf("'");
                int indexTwo = result.IndexOf("\"");
                if (result != "")
                {
                    // The match starts with the property name, so any quote lies past position 0.
                    // In "href='x.htm'" indexOne is 5, Substring gives "'x.htm'", and trimming
                    // leaves "x.htm".
                    if (indexOne > 0)
                    {
                        result = result.Substring(indexOne);
                        result = result.TrimStart('\'').
                                  TrimEnd('\'');
                    }
                    else
                    {
                        result = result.Substring(indexTwo);
                        result = result.TrimStart('"').
                                  TrimEnd('"');
                    }
                }
                else
                {
                    // The unquoted fallback searches all of str, and its class ends the lazy match
                    // at whitespace, '+', '|' or '>'. For "<a href=x.htm>" it gives "href=x.htm>".
                    result = Regex.Match(str, property + @"\s*\=\s*.+?[\s+|>]",
                    RegexOptions.Compiled | RegexOptions.IgnoreCase).ToString();
                    // TrimStart removes any leading letters found in property, stopping at '=', so
                    // "href=x.htm>" becomes "x.htm".
                    if (result != "")
                        result = result.TrimStart(property.ToCharArray()).Trim().
                                        TrimStart('=').Trim().
                                        TrimEnd('>');
                }
                return result;
            }
            return "";
        }

        /// <summary>
        /// 匹配指定成对标记内的html
        /// </summary>
        /// <param name="str">要匹配的完整文档</param>
        /// <param name="flag">匹配标记名，如：div</param>
        /// <returns>返回标记内的html文本</returns>
        /// <example>函数：匹配指定成对标记内的html("<div>内容</div>，div")，返回：内容</example>
        public static string MatcheInners(string str, string flag)
        {
            if ((str == null) || (str.Trim() == "")) return "(4)字符串为空，没有找到匹配的字符串！";
            // This finds only the first opening tag of flag, matched case-insensitively.
            Match tagMatch = Regex.Match(str, @"<" + flag + @"[\s\S]*?>",
                    RegexOptions.Compiled | RegexOptions.IgnoreCase);
            string tempStr = tagMatch.ToString();
            string lastStr = @"</" + flag + @">";
            // The text between the end of the first opening tag and the last closing tag is returned.
            int start = tagMatch.Index + tempStr.Length;
            int end = str.LastIndexOf(lastStr, StringComparison.OrdinalIgnoreCase);
            // For "<div id=1>a<div>b</div></div>" start is 10 and the last "</div>" is at 23,
            // giving "a<div>b</div>".
            if (tagMatch.Success && end >= start) return str.Substring(start, end - start);
            // Otherwise the opening tag's length is cut off the front, and the closing tag's
            // length is cut off the end.
            string result = str.Substring(tempStr.Length);
            // With no opening tag, tempStr is "", so nothing is cut from the front. A rest no
            // longer than the closing tag is returned whole.
            return result.Length > lastStr.Length ? result.Substring(0, result.Length - lastStr.Length) : result;
        }

        /// <summary>
        /// 邮筒
        /// </summary>
        /// <returns>返回作者的邮箱</returns>
        public static string Help()
        {
            return @"mailto:author@mail.example";
        }
    }
}
