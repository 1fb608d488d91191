/*
 * Generates numbered identifiers from the clock plus a per-timestamp counter, and writes debug and
 * error logs into dated folders under the site root. Two timestamp-and-counter pairs share one
 * lock. The order-number pair is keyed on a yyMMddHHmmss string, and the publish-number pair on
 * Utils.GetDateTimeCode. The log writers name each file after GetDateTimeCode and append when the
 * file already exists.
 */
using System;
using System.IO;
using Utils = QuareNor.Common.Utils;

namespace QuareNor.Cms.Custom
{
    public class SysManager
    {
        /// <summary>
        /// Guards both counter pairs, so two callers in the same timestamp never get the same
        /// suffix.
        /// </summary>
        static object lockHelper = new object();
        /// <summary>
        /// Counter within the current order timestamp; it resets to 0 whenever the timestamp
        /// changes.
        /// </summary>
        static long orOnlyFlag = 0;
        static string orNowFlag = "null";

        static long noOnlyFlag = 0;
        static string noNowFlag = "null";

        /// <summary>
        /// Seeds both flags with the startup timestamp, so the first number issued within that same
        /// timestamp gets suffix 001, not 000.
        /// </summary>
        static SysManager()
        {
            orNowFlag = GetDateTimeString();
            noNowFlag = Utils.GetDateTimeCode();
        }

        private static string GetDateTimeString()
        {
            return System.DateTime.Now.ToString("yyMMddHHmmss");
        }

        /// <summary>
        /// 生成网站错误的路径
        /// </summary>
        public static string LogErrorPath
        {
            get
            {
                // The folder name follows the current culture's short date format.
                return SiteConfig.RootPath + "Logs\\Error\\" + DateTime.Now.ToShortDateString();
            }
        }

        /// <summary>
        /// 生成网站调试的路径
        /// </summary>
        public static string LogDebugPath
        {
            get
            {
                return SiteConfig.RootPath + "Logs\\Debug\\" + DateTime.Now.ToShortDateString();
            }
        }

        #region 取得资源发布时间加号

        /// <summary>
        /// 精确发布时间编号
        /// </summary>
        public static string GetNoString()
        {
            lock (lockHelper)
            {
                string now = Utils.GetDateTimeCode();
                if (noNowFlag == now)
                {
                    // Counts of 1000 or more within one timestamp format with four digits, making
                    // the number longer.
                    noOnlyFlag++;
                }
                else
                {
                    noOnlyFlag = 0;
                    noNowFlag = now;
                }
                return now + noOnlyFlag.ToString("000");
            }
        }

        /// <summary>
        /// 生成订单号
        /// </summary>
        public static string GetOrderNumber()
        {
            lock (lockHelper)
            {
                // Yields a 12-digit timestamp plus a 3-digit counter; three calls within one
                // second end in 000, 001 and 002, or start at 001 in the startup second.
                string now = GetDateTimeString();
                if (orNowFlag == now)
                {
                    orOnlyFlag++;
                }
                else
                {
                    orOnlyFlag = 0;
                    orNowFlag = now;
                }
                return now + orOnlyFlag.ToString("000");
            }
        }
        #endregion

        /// <summary>
        /// 写Debug日志
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="text">日志内容</param>
        public static void LogDebugWriteln(Type type, string text)
        {
            // Debug logging happens only when SiteConfig.IsLogDebug is on.
            if (SiteConfig.IsLogDebug)
            {
                // Calls that get the same GetDateTimeCode value append to the same file.
                string filePath = LogDebugPath
                            + "\\"
                            + Utils.GetDateTimeCode()
                            + ".txt";
                if (!Directory.Exists(LogDebugPath))
                {
                    Directory.CreateDirectory(LogDebugPath);
                }
                StreamWriter sw = null;
                if (File.Exists(filePath))
                {
                    sw = File.AppendText(filePath);
                }
                else
                {
                    sw = File.CreateText(filePath);
                }
                sw.WriteLine(type.ToString() + "\r\n" + DateTime.Now.ToString() + ":\r\n");
                sw.WriteLine(text);
                sw.Close();
            }
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="text">日志内容</param>
        public static void LogErrorWriteln(Type type, string text)
        {
            // Unlike debug logging, error logs are written regardless of any setting.
            string filePath = LogErrorPath
                            + "\\"
                            + Utils.GetDateTimeCode()
                            + ".txt";
            if (!Directory.Exists(LogErrorPath))
            {
                Directory.CreateDirectory(LogErrorPath);
            }
            StreamWriter sw = null;
            if (File.Exists(filePath))
            {
                sw = File.AppendText(filePath);
            }
            else
            {
                sw = File.CreateText(filePath);
            }
            sw.WriteLine(type.ToString() + "\r\n" + DateTime.Now.ToString() + ":\r\n");
            sw.WriteLine(text);
            sw.Close();
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="ex">异常</param>
        public static void LogErrorWriteln(Type type, Exception ex)
        {
            // Exception.ToString includes the message, stack trace and inner exceptions.
            LogErrorWriteln(type, ex.ToString());
        }
    }
}
