/*
 * Wraps the admin-group data layer, where groups are keyed by a power string as well as by id.
 * Instance members forward to a private data-access object, while the name and menu lookups are
 * static.
 */
using System.Data;
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    ///后台组(业务逻辑层)
    /// </summary>
    public class GroupAdmin
    {
        private readonly DAL.GroupAdmin dal = new DAL.GroupAdmin();

        public GroupAdminInfo GetGroupAdminInfo(string power)
        {
            return dal.GetGroupAdminInfo(power);
        }
        public static string GetName(string power)
        {
            return DAL.GroupAdmin.GetName(power);
        }
        //获取组的菜单元素
        public static string GetMenuJson(string power)
        {
            // Power "0" gets an empty menu string at once, with no database read. Any other value
            // is looked up by the data layer.
            if (power == "0")
            {
                return "";
            }

            return DAL.GroupAdmin.GetMenuJson(power);
        }

        public bool Add(GroupAdminInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(GroupAdminInfo model)
        {
            return dal.Update(model);
        }
        public bool UpdateMenuJson(string power, string menuJson)
        {
            return dal.UpdateMenuJson(power, menuJson);
        }
        public bool Delete(string power)
        {
            return dal.Delete(power);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        public DataTable GetList()
        {
            // Both lists pass an empty condition, so no rows are filtered out here.
            return dal.GetList("");
        }
        public DataTable GetPowerList()
        {
            return dal.GetPowerList("");
        }
    }
}
