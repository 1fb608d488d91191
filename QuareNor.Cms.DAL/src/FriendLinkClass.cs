/*
 * Keeps friend-link categories, which hold only an id and a name, in the prefixed friendlink_class
 * table. Its table name is public, and FriendLink.GetCDataList joins against it to show each
 * link's category name.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 友情连接类别
    /// </summary>
    public class FriendLinkClass
    {
        //表名
        public static string currTableName = SiteConfig.TablePrefix + "friendlink_class";

        public FriendLinkClassInfo GetFriendLinkClassInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            if (dr == null)
            {
                return null;
            }
            FriendLinkClassInfo model = new FriendLinkClassInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.name = DalHelper.ToStr(dr["name"]);
            return model;
        }

        /// <summary>
        /// Only name is written, so the new row gets its id from the table.
        /// </summary>
        public bool Add(FriendLinkClassInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("name", model.name);
            return DalHelper.Insert(currTableName, values);
        }

        public bool Update(FriendLinkClassInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("name", model.name);
            // Only the name changes, and the row is matched by model.id.
            return DalHelper.Update(currTableName, values, " and [id]=" + model.id);
        }

        /// <summary>
        /// Removes just the category row; its links stay until FriendLink.DeleteByClassId is called
        /// for the same id.
        /// </summary>
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }
        /// <summary>
        /// Returns all categories in id order, with no filter.
        /// </summary>
        public DataTable GetList() { return DalHelper.GetList(currTableName, -1, "*", " order by id asc"); }
    }
}
