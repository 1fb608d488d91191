/*
 * Static helpers used across the program: string checks and conversions, cookie, client address
 * and path lookups that read the current ASP.NET request through HttpContext.Current, file reading
 * and writing, and XML serialization with XmlSerializer. The methods keep no state between calls
 * and mostly stand alone. GetRealIP reuses IsIP to vet a forwarded address, and ReadFile and the
 * short CreateFile pass UTF-8 to their encoding-taking overloads. The file and XML helpers that
 * return bool or null swallow exceptions, while the rest let them reach the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;

namespace QuareNor.Common
{
    /// <summary>
    /// 常用工具类
    /// </summary>
    public static class Utils
    {
        #region 字符串

        /// <summary>
        /// 是否为整数（可用 int.Parse 转换）
        /// </summary>
        public static bool IsNumeric(string str)
        {
            int i;
            // int.TryParse rejects decimals and values outside the Int32 range, so "3.5" and
            // "3000000000" give false, and a null string also gives false.
            return int.TryParse(str, out i);
        }

        /// <summary>
        /// 是否为数字（可用 double.Parse 转换）
        /// </summary>
        public static bool IsDouble(string str)
        {
            double d;
            return double.TryParse(str, out d);
        }

        /// <summary>
        /// 是否为日期时间字符串
        /// </summary>
        public static bool IsDateString(string str)
        {
            DateTime d;
            return DateTime.TryParse(str, out d);
        }

        /// <summary>
        /// 是否为IPv4地址
        /// </summary>
        public static bool IsIP(string ip)
        {
            return ip != null && Regex.IsMatch(ip, @"^((25[0-5]|2[0-4]\d|[01]?\d?\d)\.){3}(25[0-5]|2[0-4]\d|[01]?\d?\d)$");
        }

        /// <summary>
        /// 是否不含SQL危险字符（表名、字段名检查）
        /// </summary>
        public static bool IsSafeSqlString(string str)
        {
            // Returns true only when none of the listed characters appear, so a plain name such as
            // "user_name" passes and "a,b" or "x'y" fails; a null str throws from Regex.IsMatch.
            return !Regex.IsMatch(str, @"[-;,/()\[\]{}%@*!']");
        }

        /// <summary>
        /// 去掉全部空白字符
        /// </summary>
        public static string ClearSpace(string str)
        {
            return Regex.Replace(str, @"\s", "");
        }

        /// <summary>
        /// 字符串长度，双字节字符计为2
        /// </summary>
        public static int GetStringLength(string str)
        {
            int len = 0;
            foreach (char c in str)
            {
                // Any char above 255 adds 2, so "a中" gives 3; a character outside the Basic
                // Multilingual Plane is two chars and therefore adds 4.
                len += c > 255 ? 2 : 1;
            }
            return len;
        }

        /// <summary>
        /// 重复 count 次 str
        /// </summary>
        public static string StringOfChar(int count, string str)
        {
            StringBuilder sb = new StringBuilder();
            // A count of zero or less skips the loop and returns an empty string.
            for (int i = 0; i < count; i++)
            {
                sb.Append(str);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 按分隔字符串拆分
        /// </summary>
        public static string[] SplitString(string str, string split)
        {
            // StringSplitOptions.None keeps empty entries, so "a,,b" split on "," gives three
            // items, the middle one empty.
            return str.Split(new string[] { split }, StringSplitOptions.None);
        }

        /// <summary>
        /// 同 JavaScript escape 编码
        /// </summary>
        public static string Escape(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                // Letters, digits and @*_+-./ stay as they are; other chars below 256 become %XX,
                // as 'é' gives "%E9", and wider chars become %uXXXX, as '中' gives "%u4E2D".
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "@*_+-./".IndexOf(c) >= 0)
                    sb.Append(c);
                else if (c < 256)
                    sb.Append("%" + ((int)c).ToString("X2"));
                else
                    sb.Append("%u" + ((int)c).ToString("X4"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 压缩HTML：去掉行首尾空白与空行
        /// </summary>
        public static string ZipHtml(string html)
        {
            // Because \s also matches newlines, a run of spaces and blank lines collapses to one
            // "\n", so "a  \n\n  b" becomes "a\nb"; carriage returns next to a newline are dropped
            // too.
            return Regex.Replace(html, @"\s*\n\s*", "\n").Trim();
        }

        /// <summary>
        /// 当前时间编号 yyyyMMddHHmmss
        /// </summary>
        public static string GetDateTimeCode()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// 转为Unix时间戳（秒）
        /// </summary>
        public static long ConvertDateTime(DateTime time)
        {
            // ToUniversalTime treats a DateTime of unspecified kind as local time, and the cast to
            // long drops any fractional second.
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        #endregion

        #region Web

        /// <summary>
        /// 读取Cookie，不存在时返回空串
        /// </summary>
        public static string GetCookie(string name)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
            // Needs a current request, since HttpContext.Current is read without a null check; the
            // stored value is URL-decoded to match the encoding done in SetCookie.
            return cookie == null ? "" : HttpUtility.UrlDecode(cookie.Value);
        }

        /// <summary>
        /// 写Cookie（保存30天），值为空时删除
        /// </summary>
        public static void SetCookie(string name, string value)
        {
            HttpCookie cookie = new HttpCookie(name, HttpUtility.UrlEncode(value));
            // Only an exactly empty value gets a past expiry so the browser drops the cookie; any
            // other value, null included, is kept for 30 days.
            cookie.Expires = value == "" ? DateTime.Now.AddDays(-1) : DateTime.Now.AddDays(30);
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        /// <summary>
        /// 客户端IP，经代理时取 X-Forwarded-For 的首个地址
        /// </summary>
        public static string GetRealIP()
        {
            // Outside a request, as in a background thread, there is no context and an empty
            // string is returned.
            if (HttpContext.Current == null)
            {
                return "";
            }
            HttpRequest request = HttpContext.Current.Request;
            string ip = request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (!string.IsNullOrEmpty(ip))
            {
                // Only the first entry of a forwarded list is used, so "a, b" yields "a"; if it is
                // not a valid IPv4 address the direct peer address is used instead.
                ip = ip.Split(',')[0].Trim();
                if (IsIP(ip))
                {
                    return ip;
                }
            }
            return request.UserHostAddress ?? "";
        }

        /// <summary>
        /// 虚拟路径转物理路径，无请求时相对程序目录
        /// </summary>
        public static string GetMapPath(string path)
        {
            if (HttpContext.Current != null)
            {
                return HttpContext.Current.Server.MapPath(path);
            }
            // Leading ~, / and \ are stripped so Path.Combine does not treat the path as rooted,
            // e.g. "~/data/x.xml" becomes "data/x.xml" under the application base directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('~', '/', '\\'));
        }

        /// <summary>
        /// 当前进程占用内存（MB）
        /// </summary>
        public static long GetMemorySize()
        {
            // Working set in bytes divided twice by 1024 with integer division, so anything below
            // 1 MB reports 0.
            return Process.GetCurrentProcess().WorkingSet64 / 1024 / 1024;
        }

        #endregion

        #region 文件

        /// <summary>
        /// 取路径中的文件名（含扩展名），/ 与 \ 均作分隔
        /// </summary>
        public static string GetFileName(string path)
        {
            // When the path has no separator LastIndexOfAny returns -1, the start index becomes 0
            // and the whole string is returned.
            return path.Substring(path.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// 删除文件，失败返回 false
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                // File.Delete does not throw for a file that is absent, so that case also returns
                // true; any exception, such as a locked file or a bad path, returns false.
                File.Delete(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取文本文件（UTF-8）
        /// </summary>
        public static string ReadFile(string path)
        {
            return ReadFileToEnd(path, Encoding.UTF8);
        }

        public static string ReadFileToEnd(string path, Encoding encoding)
        {
            using (StreamReader sr = new StreamReader(path, encoding))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// 写文本文件（UTF-8），目录不存在时创建，失败返回 false
        /// </summary>
        public static bool CreateFile(string path, string content)
        {
            return CreateFile(path, content, Encoding.UTF8);
        }

        public static bool CreateFile(string path, string content, Encoding encoding)
        {
            try
            {
                string dir = Path.GetDirectoryName(path);
                // A bare file name has no directory part, so creation is skipped; existing
                // directories are left alone and WriteAllText overwrites an existing file.
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllText(path, content, encoding);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 程序集版本号
        /// </summary>
        public static string GetAssemblyVersion(string path)
        {
            // Reads the version from the assembly's metadata at path; a missing file or one that
            // is not an assembly throws.
            return AssemblyName.GetAssemblyName(path).Version.ToString();
        }

        #endregion

        #region XML序列化

        /// <summary>
        /// 从XML文件反序列化
        /// </summary>
        public static object Deserialize(string path, Type type)
        {
            // FileMode.Open throws when the file is missing; unlike DeserializeText, errors are
            // not caught here.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return new XmlSerializer(type).Deserialize(fs);
            }
        }

        /// <summary>
        /// 序列化到XML文件
        /// </summary>
        public static void Serialiaze(string path, object obj, Type type)
        {
            // FileMode.Create truncates an existing file before writing, so a failure partway
            // leaves the old content lost.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(type).Serialize(fs, obj);
            }
        }

        /// <summary>
        /// 从XML文本反序列化，失败返回 null
        /// </summary>
        public static T DeserializeText<T>(string text) where T : class
        {
            try
            {
                using (StringReader sr = new StringReader(text))
                {
                    // Malformed XML, a root element that does not match T, or a null text all land
                    // in the catch and return null.
                    return (T)new XmlSerializer(typeof(T)).Deserialize(sr);
                }
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
