/*
 * Holds the site's system settings as one static SysInfo that is loaded from DAL.Sys when the
 * class is first used, and turns its comma-separated filter text into a lookup of filter words.
 * Info exposes that shared instance. The Update methods save selected fields of it back through
 * the same DAL object, and they return false when no instance is set. CheckFilters reads the
 * lookup built by InitStrFilters, which is why UpdateStrfilter rebuilds the lookup before saving
 * changed filter text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuareNor.Common;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class Sys
    {
        private static readonly DAL.Sys dal = new DAL.Sys();

        private static SysInfo sysinfo = null;

        static Sys()
        {
            // The static constructor runs once before any member is used, so Info, CheckFilters
            // and the updates all see the loaded instance with its filter lookup already built.
            sysinfo = dal.GetSysInfo();
            InitStrFilters();
        }

        /// <summary>
        /// 由str_filter生成过滤字典
        /// </summary>
        private static void InitStrFilters()
        {
            //处理字符串过滤
            sysinfo.str_filters = new Dictionary<string, bool>();
            if (sysinfo.str_filter != "")
            {
                sysinfo.str_filter = Utils.ClearSpace(sysinfo.str_filter);

                StringBuilder sb = new StringBuilder();
                string[] strarr = sysinfo.str_filter.Split(',');
                foreach (string arr in strarr)
                {
                    // An entry with braces becomes a regular expression: "ab{3}cd" turns into the
                    // key "ab(.{0,3})cd" with value true, which matches ab, then up to three
                    // characters, then cd. A plain entry such as "ad" keeps the value false and is
                    // matched as a substring. An entry whose key is already present is skipped.
                    if (!sysinfo.str_filters.ContainsKey(arr.Contains("{") ? arr.Replace("{", "(.{0,").Replace("}", "})") : arr))
                    {
                        if (arr.Contains("{"))
                        {
                            sysinfo.str_filters.Add(arr.Replace("{", "(.{0,").Replace("}", "})"), true);
                        }
                        else
                        {
                            sysinfo.str_filters.Add(arr, false);
                        }
                        sb.Append(arr + ",");
                    }
                }
                // str_filter is rebuilt from the accepted entries only, so duplicates drop out and
                // the trailing comma is trimmed; "x,y,x" becomes "x,y".
                sysinfo.str_filter = sb.ToString().Trim(',');
            }
        }

        /// <summary>
        /// 系统设置实例
        /// </summary>
        public static SysInfo Info
        {
            // The setter replaces the instance without rebuilding str_filters; only
            // UpdateStrfilter rebuilds the lookup from the new filter text.
            set { sysinfo = value; }
            get { return sysinfo; }
        }

        /// <summary>
        /// 更新系统实例（i）
        /// </summary>
        public static bool Update()
        {
            if (sysinfo != null)
            {
                return dal.Update(sysinfo);
            }
            return false;
        }

        /// <summary>
        /// 更新生成次数
        /// </summary>
        public static bool UpdateCountAndTime()
        {
            if (sysinfo != null)
            {
                return dal.UpdateCountAndTime(sysinfo.id, sysinfo.updated_count, sysinfo.updated_time);
            }
            return false;
        }

        /// <summary>
        /// 更新字符过滤（i）
        /// </summary>
        public static bool UpdateStrfilter()
        {
            if (sysinfo != null)
            {
                // The lookup is rebuilt first so that the deduplicated str_filter text is what
                // gets saved.
                InitStrFilters();
                return dal.UpdateStrfilter(sysinfo.id, sysinfo.str_filter);
            }
            return false;
        }

        /// <summary>
        /// 更新会员设置（i）
        /// </summary>
        public static bool UpdateNewusers()
        {
            if (sysinfo != null)
            {
                return dal.UpdateNewusers(sysinfo.id, sysinfo.new_users);
            }
            return false;
        }

        /// <summary>
        /// 更新在线最大（i）
        /// </summary>
        public static bool UpdateMaxOnline()
        {
            if (sysinfo != null)
            {
                return dal.UpdateMaxOnline(sysinfo.id, sysinfo.max_online_count, sysinfo.max_online_time);
            }
            return false;
        }

        /// <summary>
        /// 验证是否含有限制字符（true,通过）
        /// </summary>
        public static bool CheckFilters(params string[] args)
        {
            // Returns false on the first argument that hits any filter, and true only when none
            // match; with no filters, every input passes.
            foreach(KeyValuePair<string,bool> item in sysinfo.str_filters)
            {
                if (item.Value)
                {
                    foreach (string arg in args)
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(arg, item.Key))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    foreach (string arg in args)
                    {
                        if (arg.Contains(item.Key))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    }
}
