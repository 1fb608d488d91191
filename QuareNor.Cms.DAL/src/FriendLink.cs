/*
 * Manages friend links in the prefixed friendlink table; each link belongs to a category row in
 * FriendLinkClass's table through class_id. CreateLinks turns one category's links, ordered by
 * [order] then id, into a single string of anchor tags. The get, add, update and delete methods go
 * through DalHelper and ITable and are keyed by id. GetCDataList counts and pages the links on
 * their own, then joins each page to the category table to add the category name.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 友情连接
    /// </summary>
    public class FriendLink
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "friendlink";

        /// <summary>
        /// 生成某类别的连接html,以splitString分隔
        /// </summary>
        public string CreateLinks(int classId, string splitString)
        {
            StringBuilder sb = new StringBuilder();
            // Sorted by [order] and then id, so links that share an order value keep a stable
            // sequence.
            DataTable dt = DalHelper.GetList(currTableName, -1, "*", " and [class_id]=" + classId + " order by [order] asc,id asc");
            foreach (DataRow dr in dt.Rows)
            {
                // The separator goes only between links: three links with "|" give a|b|c with no
                // leading or trailing separator, and a category with no links gives an empty
                // string.
                if (sb.Length > 0) sb.Append(splitString);
                // The description becomes the hover title, and every link opens in a new window
                // through target="_blank".
                sb.Append("<a href=\"" + dr["target_url"] + "\" title=\"" + dr["description"] + "\" target=\"_blank\">" + dr["text"] + "</a>");
            }
            return sb.ToString();
        }

        public FriendLinkInfo GetFriendLinkInfo(int id)
        {
            // Returns null when no row has this id.
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            if (dr == null)
            {
                return null;
            }
            FriendLinkInfo model = new FriendLinkInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.class_id = DalHelper.ToInt(dr["class_id"]);
            model.target_url = DalHelper.ToStr(dr["target_url"]);
            model.description = DalHelper.ToStr(dr["description"]);
            model.text = DalHelper.ToStr(dr["text"]);
            model.order = DalHelper.ToInt(dr["order"]);
            return model;
        }

        /// <summary>
        /// id is not in the map, so Update never changes the key.
        /// </summary>
        private static Dictionary<string, object> ToValues(FriendLinkInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("class_id", model.class_id);
            values.Add("target_url", model.target_url);
            values.Add("description", model.description);
            values.Add("text", model.text);
            values.Add("order", model.order);
            return values;
        }

        public bool Add(FriendLinkInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        public bool Update(FriendLinkInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }
        /// <summary>
        /// Removes every link in one category and returns false when the category had none;
        /// FriendLinkClass.Delete does not call it.
        /// </summary>
        public bool DeleteByClassId(int classId) { return ITable.Delete(currTableName, " and [class_id]=" + classId) > 0; }

        /// <summary>
        /// 分页列表(含类别名称name)
        /// </summary>
        public DataTable GetCDataList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            // The count comes first because GetPagingString needs the total to place the page;
            // andWhere goes after "where 1=1", so it must be empty or start with " and ".
            recordCount = DalHelper.GetCount(currTableName, andWhere);
            // Paging runs on the link table alone, so page boundaries and the total do not depend
            // on the join.
            string pageSql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, "select * from " + currTableName + " where 1=1 " + andWhere, orderBy);
            // The paged rows are wrapped under alias a and left-joined to the category table, so a
            // link whose category is missing still appears, with a null name; GetJoinOrderBy
            // applies orderBy again on alias a so the page keeps its order.
            return DbHelper.GetDataTable(SqlHelper.Join(pageSql, "as a", "a.*,b.[name]", "left join " + FriendLinkClass.currTableName + " as b on a.class_id=b.id" + SqlHelper.GetJoinOrderBy(orderBy, "a")));
        }
    }
}
