/*
 * Reads and writes the channel tree, where each row carries a parent_id, a no_list path and a
 * has_sub flag. Subtree queries match no_list by prefix, so a channel and all its descendants
 * share its path as a prefix. Add and Delete keep the parent's has_sub in step through
 * UpdateHasSub. Update recomputes the flag from the table, so the stored value follows the actual
 * children rather than the caller's model. Lists are sorted by the order column, with id as a
 * tie-breaker under Access.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 栏目(树形,no_list为编号路径)
    /// </summary>
    public class Channel
    {
        //表名
        public static string currTableName = SiteConfig.TablePrefix + "channel";
        //排序
        private static string orderBy = SiteConfig.IsAccess ? " Order By [order],id Asc" : " Order By [order] Asc";

        #region 静态方法

        public static string GetTitle(int id)
        {
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "title", " and [id]=" + id));
        }

        public static int GetSysModelId(int id)
        {
            return DalHelper.ToInt(DalHelper.GetSingle(currTableName, "sys_model_id", " and [id]=" + id));
        }

        /// <summary>
        /// 获得keylist,无则返回空
        /// </summary>
        public static string GetKeyList(int id)
        {
            // ToStr turns a missing row into "", which callers can test for.
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "keylist", " and [id]=" + id));
        }

        /// <summary>
        /// 匹配key对应的value(keylist格式 key:value,key:value)
        /// </summary>
        public static bool ContainsKeyValue(string keylist, string key, string value)
        {
            // Wrapping both sides in commas matches whole entries only. For keylist "a:1,b:2", key
            // "b" and value "2", the text ",a:1,b:2," contains ",b:2," and the result is true. For
            // keylist "b:22" the same search fails, because ",b:22," does not contain ",b:2,".
            return ("," + keylist + ",").Contains("," + key + ":" + value + ",");
        }

        public static bool Exists(int id)
        {
            return DalHelper.GetCount(currTableName, " and [id]=" + id) > 0;
        }
        #endregion

        private static ChannelInfo ToModel(DataRow dr)
        {
            ChannelInfo model = new ChannelInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.no = DalHelper.ToStr(dr["no"]);
            model.title = DalHelper.ToStr(dr["title"]);
            model.url = DalHelper.ToStr(dr["url"]);
            model.parent_id = DalHelper.ToInt(dr["parent_id"]);
            model.no_list = DalHelper.ToStr(dr["no_list"]);
            model.no_list_len = DalHelper.ToInt(dr["no_list_len"]);
            // A flag column reads back as true only for "1" or "True", which matches the 1/0 that
            // ToValues writes.
            model.has_sub = DalHelper.ToBool(dr["has_sub"]);
            model.order = DalHelper.ToInt(dr["order"]);
            model.tag = DalHelper.ToStr(dr["tag"]);
            model.sys_model_id = DalHelper.ToInt(dr["sys_model_id"]);
            model.is_create_static = DalHelper.ToBool(dr["is_create_static"]);
            model.is_front_show = DalHelper.ToBool(dr["is_front_show"]);
            model.is_single = DalHelper.ToBool(dr["is_single"]);
            model.is_ziphtml = DalHelper.ToBool(dr["is_ziphtml"]);
            model.keyhtml = DalHelper.ToStr(dr["keyhtml"]);
            model.keylist = DalHelper.ToStr(dr["keylist"]);
            model.keywords = DalHelper.ToStr(dr["keywords"]);
            model.description = DalHelper.ToStr(dr["description"]);
            model.content = DalHelper.ToStr(dr["content"]);
            return model;
        }

        private static Dictionary<string, object> ToValues(ChannelInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("no", model.no);
            values.Add("title", model.title);
            values.Add("url", model.url);
            values.Add("parent_id", model.parent_id);
            values.Add("no_list", model.no_list);
            values.Add("no_list_len", model.no_list_len);
            // Flags are written as 1/0 integers rather than as bool values.
            values.Add("has_sub", model.has_sub ? 1 : 0);
            values.Add("order", model.order);
            values.Add("tag", model.tag);
            values.Add("sys_model_id", model.sys_model_id);
            values.Add("is_create_static", model.is_create_static ? 1 : 0);
            values.Add("is_front_show", model.is_front_show ? 1 : 0);
            values.Add("is_single", model.is_single ? 1 : 0);
            values.Add("is_ziphtml", model.is_ziphtml ? 1 : 0);
            values.Add("keyhtml", model.keyhtml);
            values.Add("keylist", model.keylist);
            values.Add("keywords", model.keywords);
            values.Add("description", model.description);
            values.Add("content", model.content);
            return values;
        }

        public string GetObjectString(string colName, string andWhereOrderBy)
        {
            return ITable.GetObjectString(currTableName, colName, andWhereOrderBy);
        }

        public string GetNoList(int id)
        {
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "no_list", " and [id]=" + id));
        }

        public int GetParentId(int id)
        {
            return DalHelper.ToInt(DalHelper.GetSingle(currTableName, "parent_id", " and [id]=" + id));
        }

        public int GetId(string no)
        {
            // Returns 0 when no channel has this number; Add relies on that to detect duplicates.
            return DalHelper.ToInt(DalHelper.GetSingle(currTableName, "id", " and [no]=" + SqlHelper.FieldFilter(no)));
        }

        public string GetUrl(int id)
        {
            return DalHelper.ToStr(DalHelper.GetSingle(currTableName, "url", " and [id]=" + id));
        }

        public ChannelInfo GetChannelInfo(int id)
        {
            DataRow dr = GetChannelRow(id);
            return dr == null ? null : ToModel(dr);
        }

        public ChannelInfo GetChannelInfo(string no)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [no]=" + SqlHelper.FieldFilter(no));
            return dr == null ? null : ToModel(dr);
        }

        public DataRow GetChannelRow(int id)
        {
            return DalHelper.GetRow(currTableName, " and [id]=" + id);
        }

        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            return ITable.GetArray(currTableName, colNames, andWhereOrderBy);
        }

        /// <summary>
        /// 增加栏目(编号已存在时返回false),并标记父栏目有子项
        /// </summary>
        public bool Add(ChannelInfo model)
        {
            // A non-zero id means the number is already taken, so nothing is inserted.
            if (GetId(model.no) > 0)
            {
                return false;
            }
            if (DalHelper.Insert(currTableName, ToValues(model)))
            {
                // The parent's has_sub changes only after a successful insert. UpdateHasSub skips
                // top-level channels whose parent_id is 0.
                UpdateHasSub(model.parent_id);
                return true;
            }
            return false;
        }

        public bool Update(ChannelInfo model)
        {
            // Replaces whatever has_sub the caller set with whether any row currently names this
            // id as its parent.
            model.has_sub = ExistsParent(model.id);
            return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id);
        }

        public bool Update(List<Model_Field> fields, string andWhere)
        {
            return DalHelper.Update(currTableName, fields, andWhere);
        }

        /// <summary>
        /// 删除栏目及其子栏目
        /// </summary>
        public bool Delete(int id)
        {
            // A missing channel yields "" and stops here. This also keeps an empty prefix from
            // matching every row in the delete below.
            string noList = GetNoList(id);
            if (noList == "")
            {
                return false;
            }
            // Read before deleting, because the row is gone afterwards.
            int parentId = GetParentId(id);
            // The prefix match removes this channel and every row whose no_list begins with its
            // path, which is its whole subtree.
            if (ITable.Delete(currTableName, " and no_list like " + SqlHelper.FieldFilter(noList + "%")) > 0)
            {
                // The parent may have no children left, so its flag is recomputed from the
                // remaining rows.
                UpdateHasSub(parentId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按是否存在子项修改has_sub
        /// </summary>
        private void UpdateHasSub(int id)
        {
            if (id > 0)
            {
                // The flag is recomputed rather than set to 1, so the same call serves both Add
                // and Delete.
                DbHelper.ExecuteSql("update " + currTableName + " set has_sub=" + (ExistsParent(id) ? 1 : 0) + " where id=" + id);
            }
        }

        /// <summary>
        /// 交换两个栏目的排序值
        /// </summary>
        public bool SwapOrder(int id, int tarId)
        {
            // A missing channel reads as order 0 through ToInt.
            int order = DalHelper.ToInt(DalHelper.GetSingle(currTableName, "[order]", " and [id]=" + id));
            int tarOrder = DalHelper.ToInt(DalHelper.GetSingle(currTableName, "[order]", " and [id]=" + tarId));
            List<string> sqls = new List<string>();
            sqls.Add("update " + currTableName + " set [order]=" + tarOrder + " where id=" + id);
            sqls.Add("update " + currTableName + " set [order]=" + order + " where id=" + tarId);
            // Both updates run in one transaction. For example, id 5 with order 2 and tarId 9 with
            // order 7 end with 5 at order 7 and 9 at order 2. Returns true when the transaction
            // reports affected rows.
            return DbHelper.ExecuteSqlTran(sqls) > 0;
        }

        public bool ExistsParent(int id)
        {
            // True when at least one channel lists this id as its parent_id, meaning the channel
            // has children.
            return DbHelper.Exists("select top 1 [id] from " + currTableName + " where parent_id=" + id);
        }

        /// <summary>
        /// 获得栏目菜单(含是否已有内容模板has_show_templet)
        /// </summary>
        public DataTable GetMenuList(string noList)
        {
            // A correlated subquery sets has_show_templet per row: 1 when the templet table holds
            // a type 3 row for this channel, otherwise 0.
            string strSql = "select a.*,(case when exists(select [id] from " + Templet.currTableName + " where channel_id=a.id and [type]=3) then 1 else 0 end) as has_show_templet from " + currTableName + " as a";
            // An empty noList lists every channel; otherwise only the subtree under that path is
            // listed.
            if (noList != "")
            {
                strSql += " where a.no_list like " + SqlHelper.FieldFilter(noList + "%");
            }
            return DbHelper.GetDataTable(strSql + (SiteConfig.IsAccess ? " Order By a.[order],a.id Asc" : " Order By a.[order] Asc"));
        }

        public DataTable GetList(string andWhereOrderBy)
        {
            return DalHelper.GetList(currTableName, -1, "*", andWhereOrderBy);
        }

        public DataTable GetOrderList(string noList)
        {
            return GetOrderList(noList, 0);
        }

        /// <summary>
        /// 获得结构列表(lenIndex大于0时只取到该层级)
        /// </summary>
        public DataTable GetOrderList(string noList, int lenIndex)
        {
            // Uses the same prefix rule as Delete, and an empty noList means the whole tree.
            string andWhere = noList != "" ? " and no_list like " + SqlHelper.FieldFilter(noList + "%") : "";
            if (lenIndex > 0)
            {
                // no_list_len caps the depth; for example, lenIndex 2 keeps only rows whose
                // no_list_len is at most 2.
                andWhere += " and no_list_len<=" + lenIndex;
            }
            return DalHelper.GetList(currTableName, -1, "*", andWhere + orderBy);
        }

        public DataTable GetNolistList(string noList)
        {
            string andWhere = noList != "" ? " and no_list like " + SqlHelper.FieldFilter(noList + "%") : "";
            // Sorting by the path string places each channel before its descendants, since a
            // prefix sorts before any longer text that starts with it.
            return DalHelper.GetList(currTableName, -1, "*", andWhere + (SiteConfig.IsAccess ? " Order By no_list,id Asc" : " Order By no_list Asc"));
        }

        public DataTable GetSubList(int id, bool incCurrent)
        {
            // Returns direct children only, by parent_id match, plus the channel itself when
            // incCurrent is true. Deeper descendants are not included.
            return DalHelper.GetList(currTableName, -1, "*", " and (" + (incCurrent ? "[id]=" + id + " or " : "") + "parent_id=" + id + ")" + orderBy);
        }

        public DataTable GetSubList(string noList, bool incCurrent)
        {
            // The parent id comes from a subquery on the exact no_list, so a path with no matching
            // channel returns no children.
            string andWhere = " and (" + (incCurrent ? "no_list=" + SqlHelper.FieldFilter(noList) + " or " : "") + "parent_id=(select top 1 id from " + currTableName + " where no_list=" + SqlHelper.FieldFilter(noList) + "))";
            return DalHelper.GetList(currTableName, -1, "*", andWhere + orderBy);
        }
    }
}
