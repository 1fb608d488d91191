/*
 * Stores the search settings for a content model's fields in the prefixed field_search table, and
 * works the same way as Field. ToValues feeds both Add and Update with the same eleven columns,
 * and GetFieldSearchInfo maps one row back to a FieldSearchInfo. Each setting belongs to a
 * sys_model_id and a column name. List and count queries always filter on the model id first and
 * then add the caller's " and ..." fragment.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 模型字段搜索
    /// </summary>
    public class FieldSearch
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "field_search";

        /// <summary>
        /// id is not in the map, so Update never changes the key; type and symbol are stored with
        /// their *_text values next to them.
        /// </summary>
        private static Dictionary<string, object> ToValues(FieldSearchInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("sys_model_id", model.sys_model_id);
            values.Add("column", model.column);
            values.Add("column_index", model.column_index);
            values.Add("title", model.title);
            values.Add("type", model.type);
            values.Add("type_text", model.type_text);
            values.Add("symbol", model.symbol);
            values.Add("symbol_text", model.symbol_text);
            values.Add("default_value", model.default_value);
            values.Add("category_no_list", model.category_no_list);
            // The flag is written as 1 or 0 and read back with DalHelper.ToBool.
            values.Add("is_sub_category", model.is_sub_category ? 1 : 0);
            return values;
        }

        public FieldSearchInfo GetFieldSearchInfo(int id)
        {
            // Returns null when no row has this id.
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            if (dr == null)
            {
                return null;
            }
            FieldSearchInfo model = new FieldSearchInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.sys_model_id = DalHelper.ToInt(dr["sys_model_id"]);
            model.column = DalHelper.ToStr(dr["column"]);
            model.column_index = DalHelper.ToStr(dr["column_index"]);
            model.title = DalHelper.ToStr(dr["title"]);
            model.type = DalHelper.ToStr(dr["type"]);
            model.type_text = DalHelper.ToStr(dr["type_text"]);
            model.symbol = DalHelper.ToStr(dr["symbol"]);
            model.symbol_text = DalHelper.ToStr(dr["symbol_text"]);
            model.default_value = DalHelper.ToStr(dr["default_value"]);
            model.category_no_list = DalHelper.ToStr(dr["category_no_list"]);
            model.is_sub_category = DalHelper.ToBool(dr["is_sub_category"]);
            return model;
        }

        public bool Add(FieldSearchInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        /// <summary>
        /// Matched by model.id, so the model must carry the id it was read with.
        /// </summary>
        public bool Update(FieldSearchInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        /// <summary>
        /// Returns true only when at least one row was removed.
        /// </summary>
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }
        /// <summary>
        /// Sorted by id alone, unlike Field.GetList, which sorts by [order] first; andWhere must be
        /// empty or start with " and ".
        /// </summary>
        public DataTable GetList(int sysModelId, string andWhere) { return DalHelper.GetList(currTableName, -1, "*", " and sys_model_id=" + sysModelId + andWhere + " order by id asc"); }
        public int GetCount(int sysModelId, string andWhere) { return DalHelper.GetCount(currTableName, " and sys_model_id=" + sysModelId + andWhere); }
        /// <summary>
        /// True when one or more settings exist for this model and column; the column name is
        /// passed through SqlHelper.FieldFilter first.
        /// </summary>
        public bool Exists(int sysModelId, string colName) { return GetCount(sysModelId, " and [column]=" + SqlHelper.FieldFilter(colName)) > 0; }
    }
}
