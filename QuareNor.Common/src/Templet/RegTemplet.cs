/*
 * Locates placeholder tags written as {name attributes} or {name attributes}...{/name} in template
 * text and fills them in through regular expressions. GetRegTags returns one RegTag per match, and
 * GetRegTagsDistinct keeps only the first of any matches with identical full text. GetAttribute
 * reads one attribute out of a tag's attribute text, and Replace substitutes text for a pattern.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace QuareNor.Common.Templet
{
    public class RegTemplet
    {
        /// <summary>
        /// tag is a regular expression and value a replacement string, matched case-insensitively;
        /// an empty or null value deletes every match.
        /// </summary>
        public static string Replace(string template, string tag, string value)
        {

            if (string.IsNullOrEmpty(value))
                template = Regex.Replace(template, tag, "", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            else
                template = Regex.Replace(template, tag, value, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            return template;
        }
        public static string GetAttribute(string tag, string attributename)
        {
            // Only double-quoted values match, as in id = "x"; unquoted values are skipped.
            Regex regex = new Regex("(?<Key>\\w+)\\s*=\\s*(?<Value>\"[^\"]*\")", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            foreach (Match match2 in regex.Matches(tag))
            {
                string Key = match2.Groups["Key"].ToString().Trim().ToLower();
                // The value is lowercased and its quotes removed, so id="Main" yields main; a
                // missing attribute yields an empty string.
                string Value = match2.Groups["Value"].ToString().Trim().ToLower().Replace("\"","");
                if (Key == attributename.ToLower())
                    return Value;
            }
            return "";
        }
        public static List<RegTag> GetRegTags(string template, string tagName)
        {
            // tagName is inserted unescaped and must be followed by whitespace, so for tagName
            // list, {list id="1"} matches but {list} does not.
            string tag="(\\{tagname\\s+(?<attributes>[^\\]]*?)\\})".Replace("tagname",tagName);
            bool isWrap = false;
            // A single closing tag anywhere switches every match to the paired pattern, whose text
            // runs lazily to the nearest {/name}.
            if (template.Contains("{/"+tagName+"}"))
            {
                tag = "(\\{tagname\\s+(?<attributes>[^\\]]*?)\\}(?<text>[\\s\\S]*?)\\{/tagname\\})".Replace("tagname", tagName);
                isWrap = true;
            }
            Regex regex = new Regex(tag, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            List<RegTag> tags = new List<RegTag>();
            foreach (Match match in regex.Matches(template))
            {
                RegTag regTag = new RegTag();
                regTag.Attributes = match.Groups["attributes"].ToString();
                regTag.InnerText = isWrap ? match.Groups["text"].ToString() : "";
                regTag.OuterText = match.Groups[0].Value.ToString();
                tags.Add(regTag);
            }
            return tags;
        }

        public static List<RegTag> GetRegTagsDistinct(string template, string tagName)
        {
            string tag = "(\\{tagname\\s+(?<attributes>[^\\]]*?)\\})".Replace("tagname", tagName);
            bool isWrap = false;
            if (template.Contains("{/" + tagName + "}"))
            {
                tag = "(\\{tagname\\s+(?<attributes>[^\\]]*?)\\}(?<text>[\\s\\S]*?)\\{/tagname\\})".Replace("tagname", tagName);
                isWrap = true;
            }
            Regex regex = new Regex(tag, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            List<RegTag> tags = new List<RegTag>();
            List<string> outerText = new List<string>();
            foreach (Match match in regex.Matches(template))
            {
                RegTag regTag = new RegTag();
                regTag.Attributes = match.Groups["attributes"].ToString();
                regTag.InnerText = isWrap ? match.Groups["text"].ToString() : "";
                regTag.OuterText = match.Groups[0].Value.ToString();
                // Duplicates are judged by full matched text; the first occurrence is kept and the
                // original order is preserved.
                if (!outerText.Contains(regTag.OuterText))
                {
                    tags.Add(regTag);
                    outerText.Add(regTag.OuterText);
                }
            }
            return tags;
        }
        public static string Help()
        {
            return "mailto:support@mail.example";
        }
    }
}
