// Stand-in for SQL Server: rewrites the T-SQL this project sends into SQLite SQL: splits batches into
// statements; TOP, [names], dbo./db.. prefixes, N'..', identity and other DDL, indexes, getdate()/now(),
// datediff(day,..), sysobjects/syscolumns/object_id, dbcc checkident, col+col string joins, date texts.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace QuareNor.Stubs.SqlServer
{
    internal static class TSql
    {
        private const string Literal = @"'(?:[^']|'')*'";
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        /// <summary>
        /// 无分号的批处理按语句开头的关键字分开;"if exists (...)"与其后一条语句为一句
        /// </summary>
        public static List<string> Split(string sql)
        {
            List<string> list = new List<string>();
            int start = 0, depth = 0;
            bool header = false;
            foreach (Match m in Regex.Matches(sql, Literal + @"|\[[^\]]*\]|[();]|\b[a-z]+\b", Options))
            {
                string word = m.Value.ToLowerInvariant();
                if (word == "(") depth++;
                else if (word == ")") depth--;
                else if (depth == 0 && (word == ";" || IsStart(sql, m, word)))
                {
                    string first = Regex.Match(sql.Substring(start, m.Index - start), @"^\s*(\w*)").Groups[1].Value.ToLowerInvariant();
                    if (word != ";" && (first == "" || header || (word == "select" && first == "insert")))
                    {
                        header = first == "" && word == "if";
                        continue;
                    }
                    Add(list, sql.Substring(start, m.Index - start));
                    start = word == ";" ? m.Index + 1 : m.Index;
                    header = word == "if";
                }
            }
            Add(list, sql.Substring(start));
            return list;
        }

        private static bool IsStart(string sql, Match m, string word)
        {
            string next = Regex.Match(sql.Substring(m.Index + m.Length), @"^\s*(\w*)").Groups[1].Value.ToLowerInvariant();
            switch (word)
            {
                case "create": case "insert": case "update": case "delete": case "select": case "if": case "dbcc":
                    return true;
                case "alter":
                    return next == "table";
                case "drop":
                    return next == "table" || next == "index";
            }
            return false;
        }

        private static void Add(List<string> list, string statement)
        {
            if (statement.Trim() != "") list.Add(statement.Trim());
        }

        /// <summary>
        /// 改写一条语句;SQLite无须或无法执行的语句(主键约束、改列类型)返回null
        /// </summary>
        public static string Rewrite(string sql)
        {
            // Added constraints and column type changes give null and are skipped, so the table
            // keeps its old column types, whereas SQL Server applies them.
            if (Regex.IsMatch(sql, @"^alter\s+table\s+\S+\s+(with\s+nocheck\s+add\s+constraint|alter\s+column)\b", Options)) return null;
            sql = Regex.Replace(sql, Literal, m =>
            {
                object date = Date(m.Value.Substring(1, m.Length - 2));
                return date is DateTime ? "'" + ((DateTime)date).ToString("yyyy-MM-dd HH:mm:ss") + "'" : m.Value;
            });
            sql = Rule(sql, @"object_id\s*\(\s*N?'(?:\[?dbo\]?\.)?\[?([^'\]]*)\]?'\s*\)", "'$1'");
            sql = Rule(sql, @"objectproperty\s*\(\s*id\s*,\s*N?'IsUserTable'\s*\)", "1");
            sql = Rule(sql, @"\bN(?=')|(?:\b\w+)?\.\.(?=\w)|\[dbo\]\.|\bdbo\.|\bcollate\s+\w+|\btextimage_on\s+\[primary\]|\bon\s+\[primary\]|\b(?:non)?clustered\b", "");
            // sysobjects lists only user tables here, uses the table name as id and fixes xtype at
            // 'U'. SQL Server's sysobjects holds every kind of object, each with a numeric id.
            sql = Rule(sql, @"\bsysobjects\b", "(select name as id, name, 'U' as xtype from sqlite_master where type='table' and name not like 'sqlite%')");
            sql = Rule(sql, @"\bsyscolumns\b", "(select m.name as id, p.name as name from sqlite_master m join pragma_table_info(m.name) p where m.type='table')");
            sql = Rule(sql, @"\bdbcc\s+checkident\s*\(\s*\[?(\w+)\]?\s*,\s*reseed\s*,\s*(\d+)\s*\)", "update sqlite_sequence set seq=$2 where name='$1'");
            sql = Rule(sql, @"(create\s+(?:unique\s+)?index\s+)\[([^\]]+)\](\s+on\s+)\[([^\]]+)\]", "$1[$2_$4]$3[$4]");
            sql = Rule(sql, @"(\[[^\]]+\]\s+)\[(\w+)\]", m => m.Groups[1].Value + Regex.Replace(m.Groups[2].Value, "^smalldatetime$", "datetime", Options));
            sql = Rule(sql, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)", "integer primary key autoincrement");
            sql = Rule(sql, @"\[((?:[^\]]|\]\])*)\]", m => "\"" + m.Groups[1].Value.Replace("]]", "]") + "\"");
            sql = Rule(sql, @"\b(?:getdate|now)\s*\(\s*\)", "datetime('now','localtime')");
            // name+name becomes SQLite's || joining, which concatenates even when both columns
            // hold numbers, whereas SQL Server's + adds them.
            sql = Rule(sql, @"\b([a-z_]\w*)\+([a-z_]\w*)\b", "$1||$2");
            Match f;
            while ((f = Find(sql, @"\bdatediff\s*\(\s*(?:day|dd|d)\s*,")).Success)
            {
                int a = f.Index + f.Length, b = End(sql, a, true), e = End(sql, b + 1, false);
                sql = sql.Substring(0, f.Index) + "cast(julianday(date(" + sql.Substring(b + 1, e - b - 1) + ")) - julianday(date("
                    + sql.Substring(a, b - a) + ")) as integer)" + sql.Substring(e + 1);
            }
            while ((f = Find(sql, @"\b(select\s+(?:distinct\s+)?)top\s*\(?\s*(\d+)\s*\)?")).Success)
            {
                int a = f.Index + f.Length, e = End(sql, a, false);
                sql = sql.Substring(0, f.Index) + f.Groups[1].Value + sql.Substring(a, e - a) + " limit " + f.Groups[2].Value + sql.Substring(e);
            }
            return sql;
        }

        /// <summary>
        /// 与DateTime.ToString()所写相同的文字作日期(SQL Server在datetime列上转换它),以便存为可排序的ISO格式
        /// </summary>
        public static object Date(object value)
        {
            string text = value as string;
            DateTime date;
            return text != null && DateTime.TryParse(text, out date) && date.ToString() == text ? date : value;
        }

        /// <summary>
        /// 从start起找到本层的")"(或",")的位置,跳过字符串;没有时为末尾
        /// </summary>
        public static int End(string sql, int start, bool comma)
        {
            int depth = 0;
            for (int i = start; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    i = sql.IndexOf('\'', i + 1);
                    if (i < 0) break;
                }
                else if (c == '(') depth++;
                else if (depth == 0 && (c == ')' || comma && c == ',')) return i;
                else if (c == ')') depth--;
            }
            return sql.Length;
        }

        private static Match Find(string sql, string pattern)
        {
            Match m = Regex.Match(sql, Literal + "|" + pattern, Options);
            while (m.Success && m.Value.StartsWith("'")) m = m.NextMatch();
            return m;
        }

        private static string Rule(string sql, string pattern, string replacement)
        {
            return Rule(sql, pattern, m => m.Result(replacement));
        }

        /// <summary>
        /// 只替换字符串常量以外的匹配
        /// </summary>
        private static string Rule(string sql, string pattern, MatchEvaluator evaluator)
        {
            return Regex.Replace(sql, Literal + "|" + pattern, m => m.Value.StartsWith("'") ? m.Value : evaluator(m), Options);
        }
    }
}
