/*
 * Stores back-office admin groups in the prefixed group_admin table; each group is named by a
 * power string as well as a numeric id. A group row holds lists of page codes, form ids and model
 * ids, a read-only flag and a menu JSON string. GetGroupAdminInfo, the static GetName and
 * GetMenuJson, UpdateMenuJson and one Delete overload are keyed by power, which always passes
 * through SqlHelper.FieldFilter first. Update and the other Delete are keyed by id.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 后台管理组(按power标识)
    /// </summary>
    public class GroupAdmin
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "group_admin";

        /// <summary>
        /// power is in the map, so Update can rename a group's power; page_readonly is written as 1
        /// or 0.
        /// </summary>
        private static Dictionary<string, object> ToValues(GroupAdminInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("power", model.power);
            values.Add("name", model.name);
            values.Add("code_no_list", model.code_no_list);
            values.Add("form_idlist", model.form_idlist);
            values.Add("sys_model_idlist", model.sys_model_idlist);
            values.Add("page_readonly", model.page_readonly ? 1 : 0);
            values.Add("menu_json", model.menu_json);
            return values;
        }

        public GroupAdminInfo GetGroupAdminInfo(string power)
        {
            // Takes the first row with this power, or returns null when there is none.
            DataRow dr = DalHelper.GetRow(currTableName, " and [power]=" + SqlHelper.FieldFilter(power));
            if (dr == null)
            {
                return null;
            }
            GroupAdminInfo model = new GroupAdminInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.power = DalHelper.ToStr(dr["power"]);
            model.name = DalHelper.ToStr(dr["name"]);
            model.code_no_list = DalHelper.ToStr(dr["code_no_list"]);
            model.form_idlist = DalHelper.ToStr(dr["form_idlist"]);
            model.sys_model_idlist = DalHelper.ToStr(dr["sys_model_idlist"]);
            model.page_readonly = DalHelper.ToBool(dr["page_readonly"]);
            model.menu_json = DalHelper.ToStr(dr["menu_json"]);
            return model;
        }

        public static string GetName(string power)
        {
            // Static, so it can be called without an instance, and it reads only the name column
            // instead of loading the whole row.
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "[name]", " and [power]=" + SqlHelper.FieldFilter(power)));
        }

        public static string GetMenuJson(string power)
        {
            // Reads only menu_json for the group, through the same single-value path as GetName.
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "menu_json", " and [power]=" + SqlHelper.FieldFilter(power)));
        }

        public bool Add(GroupAdminInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        public bool Update(GroupAdminInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }

        /// <summary>
        /// Writes only menu_json and leaves the other columns alone; because the row is matched by
        /// power, every row sharing that power is changed.
        /// </summary>
        public bool UpdateMenuJson(string power, string menuJson)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("menu_json", menuJson);
            return DalHelper.Update(currTableName, values, " and [power]=" + SqlHelper.FieldFilter(power));
        }

        /// <summary>
        /// Returns true when at least one row with this power was removed.
        /// </summary>
        public bool Delete(string power) { return ITable.Delete(currTableName, " and [power]=" + SqlHelper.FieldFilter(power)) > 0; }
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }

        /// <summary>
        /// andWhere goes before the order by, so it must be empty or start with " and ".
        /// </summary>
        public DataTable GetList(string andWhere) { return DalHelper.GetList(currTableName, -1, "*", andWhere + " order by id asc"); }
        /// <summary>
        /// 组标识与名称列表
        /// </summary>
        public DataTable GetPowerList(string andWhere) { return DalHelper.GetList(currTableName, -1, "[power],[name]", andWhere + " order by id asc"); }
    }
}
