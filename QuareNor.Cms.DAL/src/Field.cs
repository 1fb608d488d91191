/*
 * Reads and writes the field definitions that extend a content model, kept in the prefixed "field"
 * table and keyed either by id or by sys_model_id plus column name. ToValues turns a FieldInfo
 * into a column-to-value map, and both Add and Update send that map through DalHelper, so they
 * always write the same fourteen columns. GetFieldInfo goes the other way, rebuilding a FieldInfo
 * from one row with the DalHelper converters. Query and delete methods add " and ..." condition
 * fragments to a where clause. ExistsField looks at the article table named Article.currTableName
 * followed by the model id, not at this table.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 模型扩展字段定义
    /// </summary>
    public class Field
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "field";

        /// <summary>
        /// id is not in the map, so Update never rewrites a row's key and Add leaves the id to the
        /// table.
        /// </summary>
        private static Dictionary<string, object> ToValues(FieldInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("sys_model_id", model.sys_model_id);
            values.Add("title", model.title);
            values.Add("column", model.column);
            values.Add("column_index", model.column_index);
            values.Add("column_type", model.column_type);
            values.Add("html_type", model.html_type);
            values.Add("html_depth", model.html_depth);
            values.Add("default_value", model.default_value);
            values.Add("category_no_list", model.category_no_list);
            // The flag is stored as 1 or 0, and GetFieldInfo reads it back with DalHelper.ToBool.
            values.Add("is_sub_category", model.is_sub_category ? 1 : 0);
            values.Add("order", model.order);
            values.Add("length", model.length);
            values.Add("message", model.message);
            values.Add("list_value", model.list_value);
            return values;
        }

        public FieldInfo GetFieldInfo(int id)
        {
            // id is an int, so only digits are joined into the condition; when no row matches, the
            // method returns null instead of an empty FieldInfo.
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            if (dr == null)
            {
                return null;
            }
            FieldInfo model = new FieldInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.sys_model_id = DalHelper.ToInt(dr["sys_model_id"]);
            model.title = DalHelper.ToStr(dr["title"]);
            model.column = DalHelper.ToStr(dr["column"]);
            model.column_index = DalHelper.ToStr(dr["column_index"]);
            model.column_type = DalHelper.ToStr(dr["column_type"]);
            model.html_type = DalHelper.ToStr(dr["html_type"]);
            model.html_depth = DalHelper.ToStr(dr["html_depth"]);
            model.default_value = DalHelper.ToStr(dr["default_value"]);
            model.category_no_list = DalHelper.ToStr(dr["category_no_list"]);
            model.is_sub_category = DalHelper.ToBool(dr["is_sub_category"]);
            model.order = DalHelper.ToInt(dr["order"]);
            model.length = DalHelper.ToInt(dr["length"]);
            model.message = DalHelper.ToStr(dr["message"]);
            model.list_value = DalHelper.ToStr(dr["list_value"]);
            return model;
        }

        /// <summary>
        /// 获得字段的分类设置 {category_no_list, is_sub_category}
        /// </summary>
        public string[] GetFieldArr(int sysModelId, string colName)
        {
            // colName passes through SqlHelper.FieldFilter before it is joined in; the result
            // holds category_no_list then is_sub_category, in that order, or is null when
            // ITable.GetArray finds no row.
            return ITable.GetArray(currTableName, "category_no_list,is_sub_category", " and sys_model_id=" + sysModelId + " and [column]=" + SqlHelper.FieldFilter(colName));
        }

        public bool Add(FieldInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        /// <summary>
        /// The row is matched by model.id, so the model must carry the id it was read with; a model
        /// with id 0 matches no row.
        /// </summary>
        public bool Update(FieldInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        /// <summary>
        /// Returns true only when at least one row was removed.
        /// </summary>
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }

        public static DataTable GetList(int sysModelId, string andWhere)
        {
            // andWhere goes between the model filter and the order by, so it must be empty or
            // start with " and "; for example GetList(3, " and [html_type]='x'") ends in " and
            // sys_model_id=3 and [html_type]='x' order by [order] asc,id asc", and id breaks ties
            // on equal order.
            return DalHelper.GetList(currTableName, -1, "*", " and sys_model_id=" + sysModelId + andWhere + " order by [order] asc,id asc");
        }

        public DataTable GetBindList(int sysModelId) { return GetList(sysModelId, ""); }
        /// <summary>
        /// Uses the same andWhere rule as GetList, and counts only rows of the given model.
        /// </summary>
        public int GetCount(int sysModelId, string andWhere) { return DalHelper.GetCount(currTableName, " and sys_model_id=" + sysModelId + andWhere); }

        /// <summary>
        /// 字段定义是否存在
        /// </summary>
        public bool Exists(int sysModelId, string colName) { return GetCount(sysModelId, " and [column]=" + SqlHelper.FieldFilter(colName)) > 0; }

        /// <summary>
        /// 文章表是否已有该列
        /// </summary>
        public bool ExistsField(int sysModelId, string colName) { return ITable.ExistsColumn(Article.currTableName + sysModelId, colName); }
    }
}
