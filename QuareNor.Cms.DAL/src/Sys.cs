/*
 * Keeps the site's system settings in one row of the table named by the prefix plus "sys".
 * GetSysInfo reads the row with the lowest id, or returns a new SysInfo when the table is empty;
 * no row is inserted in that case, so the Update methods only change a row that already exists.
 * Update writes every setting at once, while each narrower method changes one group of columns of
 * the row with the given id and leaves the rest as stored.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 系统设置(单行记录)
    /// </summary>
    public class Sys
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "sys";

        /// <summary>
        /// 获得系统设置(无记录时返回默认实体)
        /// </summary>
        public SysInfo GetSysInfo()
        {
            SysInfo model = new SysInfo();
            // With no id condition, " order by id asc" puts the lowest id first, so that row is
            // used when several exist.
            DataRow dr = DalHelper.GetRow(currTableName, " order by id asc");
            if (dr != null)
            {
                model.id = DalHelper.ToInt(dr["id"]);
                model.str_filter = DalHelper.ToStr(dr["str_filter"]);
                model.new_users = DalHelper.ToStr(dr["new_users"]);
                model.max_online_count = DalHelper.ToInt(dr["max_online_count"]);
                model.max_online_time = DalHelper.ToDate(dr["max_online_time"]);
                model.updated_count = DalHelper.ToInt(dr["updated_count"]);
                model.updated_time = DalHelper.ToDate(dr["updated_time"]);
                model.users_admin_html = DalHelper.ToStr(dr["users_admin_html"]);
            }
            else
            {
                // Strings become empty instead of null and both times become the current time; id
                // and the counts are not set.
                model.str_filter = "";
                model.new_users = "";
                model.users_admin_html = "";
                model.max_online_time = DateTime.Now;
                model.updated_time = DateTime.Now;
            }
            return model;
        }

        /// <summary>
        /// 修改全部设置
        /// </summary>
        public bool Update(SysInfo model)
        {
            // id is not in the value map; it only selects the row through the condition.
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("str_filter", model.str_filter);
            values.Add("new_users", model.new_users);
            values.Add("max_online_count", model.max_online_count);
            values.Add("max_online_time", model.max_online_time);
            values.Add("updated_count", model.updated_count);
            values.Add("updated_time", model.updated_time);
            values.Add("users_admin_html", model.users_admin_html);
            // A model whose id matches no row changes nothing in the table.
            return DalHelper.Update(currTableName, values, " and [id]=" + model.id);
        }

        /// <summary>
        /// 修改生成次数及时间
        /// </summary>
        public bool UpdateCountAndTime(int id, int updated_count, DateTime updated_time)
        {
            // Only these two columns are written, so the filter, member settings and online record
            // stay as stored, unlike Update, which overwrites all seven.
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("updated_count", updated_count);
            values.Add("updated_time", updated_time);
            return DalHelper.Update(currTableName, values, " and [id]=" + id);
        }

        /// <summary>
        /// 修改字符过滤
        /// </summary>
        public bool UpdateStrfilter(int id, string str_filter)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            // Changes only the filter text of the row with this id.
            values.Add("str_filter", str_filter);
            return DalHelper.Update(currTableName, values, " and [id]=" + id);
        }

        /// <summary>
        /// 修改会员设置
        /// </summary>
        public bool UpdateNewusers(int id, string new_users)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            // Changes only the member settings text of the row with this id.
            values.Add("new_users", new_users);
            return DalHelper.Update(currTableName, values, " and [id]=" + id);
        }

        /// <summary>
        /// 修改最大在线人数及时间
        /// </summary>
        public bool UpdateMaxOnline(int id, int max_online_count, DateTime max_online_time)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            // Count and time are written together so the stored time stays the one at which that
            // count was reached.
            values.Add("max_online_count", max_online_count);
            values.Add("max_online_time", max_online_time);
            return DalHelper.Update(currTableName, values, " and [id]=" + id);
        }
    }
}
