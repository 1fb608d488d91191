/*
 * Schedules page regeneration. Start either parses the schedule and enables a one-second timer, or
 * disables the existing timer, depending on SiteConfig.IsAutoUpdate. Exec splits
 * SiteConfig.AutoDateSpan into a day flag and a time string, held in static fields that the timer
 * callback reads. On each tick, OnTimer checks the weekday and the exact second, then builds a
 * request context and calls PageBuilder.UpdatePages. Any exception in the callback disables the
 * timer until Start runs again.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.Common;

namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 系统更新模块
    /// </summary>
    public class AutoUpdater
    {
        /// <summary>
        /// Raw copy of SiteConfig.AutoDateSpan, taken by Exec.
        /// </summary>
        static string datespan = "";

        /// <summary>
        /// 启动计时器
        /// </summary>
        public static void Start()
        {
            if (SiteConfig.IsAutoUpdate)
            {
                Exec();
            }
            else
            {
                Abort();
            }
        }

        /// <summary>
        /// 终止计时器
        /// </summary>
        public static void Abort()
        {
            if (timerClock != null)
            {
                timerClock.Enabled = false;
            }
        }

        /// <summary>
        /// 销毁计时器
        /// </summary>
        private static void Dispose()
        {
            if (timerClock != null)
            {
                timerClock.Enabled = false;
                timerClock.Dispose();
                timerClock = null;
            }
        }

        #region 定时更新所有模块函数：Exec(),OnTimer()

        static System.Timers.Timer timerClock = null;
        /// <summary>
        /// First character of the schedule: 0 means every day, and 1 through 7 select Monday
        /// through Sunday.
        /// </summary>
        static string dayFlag = "";
        static DayOfWeek autoWeek;
        /// <summary>
        /// Compared against the clock formatted as H-m-s, so it must use that format without
        /// leading zeros, e.g. 9-5-0 for 09:05:00.
        /// </summary>
        static string autoTimeString = "";

        static DayOfWeek GetWeekByIntString(string intString)
        {
            DayOfWeek d = DayOfWeek.Monday;
            switch (intString)
            {
                case "1":
                    d = DayOfWeek.Monday;
                    break;
                case "2":
                    d = DayOfWeek.Tuesday;
                    break;
                case "3":
                    d = DayOfWeek.Wednesday;
                    break;
                case "4":
                    d = DayOfWeek.Thursday;
                    break;
                case "5":
                    d = DayOfWeek.Friday;
                    break;
                case "6":
                    d = DayOfWeek.Saturday;
                    break;
                case "7":
                    d = DayOfWeek.Sunday;
                    break;
                // Any other flag, including 0, maps to Monday; OnTimer tests dayFlag 0 first, so
                // daily runs are unaffected.
                default:
                    d = DayOfWeek.Monday;
                    break;
            }
            return d;
        }

        /// <summary>
        /// 自动更新触发函数
        /// </summary>
        private static void OnTimer(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                DateTime time = DateTime.Now;
                if (dayFlag=="0" || autoWeek == time.DayOfWeek)
                {
                    // The match is to the exact second, which is why the interval is one second.
                    if (autoTimeString == time.ToString("H-m-s"))
                    {
                        //计时器线程没有请求，建立请求上下文以执行模板
                        HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", new StringWriter()));
                        HttpContext.Current.ApplicationInstance = new HttpApplication();
                        PageBuilder.UpdatePages();
                    }
                }
            }
            catch
            {
                //停用更新计时器
                timerClock.Enabled = false;
            }
        }

        /// <summary>
        /// 执行更新
        /// </summary>
        private static void Exec()
        {
            datespan = SiteConfig.AutoDateSpan;
            // Example: AutoDateSpan "3 14-30-0" gives dayFlag 3 (Wednesday) and time 14-30-0,
            // skipping the second character as a separator. A string shorter than two characters
            // makes Substring throw.
            dayFlag = datespan.Substring(0,1);
            autoWeek = GetWeekByIntString(dayFlag);
            autoTimeString = datespan.Substring(2);


            // The handler is attached only when the timer is created, so repeated Start calls do
            // not add duplicate handlers.
            if (timerClock == null)
            {
                timerClock = new System.Timers.Timer();
                timerClock.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
            }
            timerClock.Interval = 1000;
            timerClock.Enabled = true;
        }
        #endregion
    }
}
