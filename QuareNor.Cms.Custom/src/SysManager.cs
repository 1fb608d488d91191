/*
 * Static helpers that issue sequence numbers, check name strings, and write error and debug log
 * files under the site root. Each number is a time string followed by a counter that restarts
 * whenever the time string changes. One lock protects both counters and serializes all log-file
 * writes. The static constructor seeds each last-time field with the current time before any
 * number is issued.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using QuareNor.Common;

namespace QuareNor.Cms.Custom
{
    public class SysManager
    {
        /// <summary>
        /// This single lock covers both counters and every log write, so a slow log write also
        /// delays number generation.
        /// </summary>
        private static readonly object lockHelper = new object();

        public static Boolean IsLogDebug
        {
            get
            {
                return SiteConfig.LogDebugIsDebug;
            }
        }

        /// <summary>
        /// 定单计数
        /// </summary>
        private static long orOnlyFlag = 0;
        /// <summary>
        /// The time string that orOnlyFlag currently counts within. The static constructor replaces
        /// the "null" text.
        /// </summary>
        private static string orNowFlag = "null";
        // 编号只
        private static long noOnlyFlag = 0;
        private static string noNowFlag = "null";


        /// <summary>
        /// 静态构造函数，初始化成员！
        /// </summary>
        static SysManager()
        {
            // Because the field is seeded with the current time, an order number requested in the
            // same second as type initialization gets counter 001, not 000.
            orNowFlag = GetDateTimeString();
            noNowFlag = Utils.GetDateTimeCode();
        }


        private static string GetDateTimeString()
        {
            // Twelve digits of local time at one-second resolution. It is the prefix of every
            // order number.
            return System.DateTime.Now.ToString("yyMMddHHmmss");
        }

        private static Regex suRegex = null;
        /// <summary>
        /// 对英文名称进行检测
        /// </summary>
        /// <param name="sqlName">表或字段名</param>
        public static bool IsSafeSqlName(string sqlName)
        {
            if (String.IsNullOrEmpty(sqlName))
            {
                return false;
            }

            // This lazy creation is not locked, so racing callers may each build a regex, and the
            // last assignment is kept.
            if (suRegex == null)
            {
                // Accepts one or more letters A–Z or a–z and .NET \d digits, which include
                // non-ASCII decimal digits. "Users1" passes; "user_id" and "a b" fail.
                suRegex = new Regex(@"^[a-zA-Z\d]+$", RegexOptions.Compiled);
            }
            return suRegex.IsMatch(sqlName);
        }


        public static string LogErrorPath
        {
            get
            {
                // ToShortDateString follows the current culture. A date separator such as '/'
                // yields nested folders rather than one folder.
                return SiteConfig.RootPath + "Logs\\Error\\" + DateTime.Now.ToShortDateString();
            }
        }
        public static string LogDebugPath
        {
            get
            {
                return SiteConfig.RootPath + "Logs\\Debug\\" + DateTime.Now.ToShortDateString();
            }
        }

        /// <summary>
        /// 获取不重复编号
        /// </summary>
        /// <returns></returns>
        public static string GetNoString()
        {
            string str;

            lock (lockHelper)
            {
                str = Utils.GetDateTimeCode();
                // Within the same GetDateTimeCode value the counter increments; a new value resets
                // it to 0. For example, three calls in one tick end in "000", "001" and "002".
                if (noNowFlag == str)
                {
                    noOnlyFlag = noOnlyFlag + 1;
                }
                else
                {
                    noOnlyFlag = 0;
                    noNowFlag = str;
                }

                // "000" pads to at least three digits. Past 999 in one tick the suffix grows to
                // four digits, so the returned length is not fixed.
                return str + noOnlyFlag.ToString("000");
            }
        }

        /// <summary>
        /// 获取不重复的长编号（编号后加32位Guid，用作登录验证串等）
        /// </summary>
        public static string GetLongNoString()
        {
            // Appends 32 hex characters with no hyphens to a GetNoString value.
            return GetNoString() + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 获取不重复的编号
        /// </summary>
        /// <returns></returns>
        public static string GetOrderNumber()
        {
            string str;

            lock (lockHelper)
            {
                str = GetDateTimeString();

                // Same scheme as GetNoString, but keyed on the one-second GetDateTimeString value
                // and using its own counter fields.
                if (orNowFlag == str)
                {
                    orOnlyFlag = orOnlyFlag + 1;
                }
                else
                {
                    orOnlyFlag = 0;
                    orNowFlag = str;
                }

                return str + orOnlyFlag.ToString("000");
            }
        }




        public static void LogErrorWriteln(Type type, string text)
        {
            // The file name comes from GetDateTimeCode, so entries logged within the same code
            // value share one file. Directory creation happens outside the lock, and
            // CreateDirectory does not fail when the folder already exists.
            string path = LogErrorPath + "\\" + Utils.GetDateTimeCode()
                + ".txt";
            if (!Directory.Exists(LogErrorPath))
            {
                Directory.CreateDirectory(LogErrorPath);
            }

            lock (lockHelper)
            {
                StreamWriter sw = null;
                // An existing file is appended to rather than overwritten.
                if (File.Exists(path))
                {
                    sw = File.AppendText(path);
                }
                else
                {
                    sw = File.CreateText(path);
                }

                // Each entry is the type name, then the timestamp and a colon, then a blank line,
                // then the text.
                sw.WriteLine(type.ToString() + "\r\n" + DateTime.Now.ToString() + ":\r\n");
                sw.WriteLine(text);
                sw.Close();
            }
        }

        public static void LogDebugWriteln(Type type, string text)
        {
            // Nothing is written unless SiteConfig.LogDebugIsDebug is on.
            if (IsLogDebug)
            {
                string typeFullName = type.ToString();
                // An empty LogDebugLikeName logs every type. Otherwise the full type name must
                // contain it, compared case-sensitively.
                bool leaveFlag = SiteConfig.LogDebugLikeName == string.Empty || typeFullName.Contains(SiteConfig.LogDebugLikeName);
                if (leaveFlag)
                {
                    string fullFileName = LogDebugPath + "\\" + Utils.GetDateTimeCode() + ".txt";
                    if (!Directory.Exists(LogDebugPath))
                    {
                        Directory.CreateDirectory(LogDebugPath);
                    }

                    lock (lockHelper)
                    {
                        StreamWriter sw = null;
                        if (File.Exists(fullFileName))
                        {
                            sw = File.AppendText(fullFileName);
                        }
                        else
                        {
                            sw = File.CreateText(fullFileName);
                        }

                        sw.WriteLine(typeFullName + "\r\n" + DateTime.Now.ToString() + ":\r\n");
                        sw.WriteLine(text);
                        sw.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 写入异常日志（未指明类型）
        /// </summary>
        public static void LogErrorWriteln(string text)
        {
            // Logs under typeof(SysManager) as the type label.
            LogErrorWriteln(typeof(SysManager), text);
        }

        public static void LogErrorWriteln(Type type, Exception ex)
        {

            // Exception.ToString includes the exception type, message, stack trace and any inner
            // exceptions.
            LogErrorWriteln(type, ex.ToString());
        }
    }

}
