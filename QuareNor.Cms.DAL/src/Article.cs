/*
 * Data access for articles, where each system model has its own table, named by appending the
 * model id to currTableName. Ten base columns map to fixed ArticleInfo properties. Any other
 * column is carried as an extension field typed datetime, integer or string. Reads turn rows into
 * models or lists. Writes turn the model back into a column/value dictionary for DalHelper, and
 * optional joins add the author's member data or the channel title.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Collections.Specialized;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 文章(每个模型一张表 article_模型Id,扩展字段为表的其余列)
    /// </summary>
    public class Article
    {
        //表名前缀(后接模型Id)
        public static string currTableName = SiteConfig.TablePrefix + "article_";
        //基本字段
        private static readonly string[] baseCols = { "id", "no", "title", "channel_id", "contents", "templetfile", "commend", "stick", "publish", "addtime" };

        private static string TableName(int sysModelId)
        {
            return currTableName + sysModelId;
        }

        #region 静态获取
        public static object GetSingle(int sysModelId, string colName, string andWhereOrderBy)
        {
            return DalHelper.GetSingle(TableName(sysModelId), colName, andWhereOrderBy);
        }

        public static string[] GetArray(int sysModelId, string colNames, string andWhereOrderBy)
        {
            return ITable.GetArray(TableName(sysModelId), colNames, andWhereOrderBy);
        }
        #endregion

        public int GetCount(int sysModelId, string andWhere)
        {
            return DalHelper.GetCount(TableName(sysModelId), andWhere);
        }

        /// <summary>
        /// 获得实体(非基本字段作为扩展字段)
        /// </summary>
        public ArticleInfo GetArticleInfo(int sysModelId, int id)
        {
            DataRow dr = GetDataRow(sysModelId, id);
            if (dr == null)
            {
                return null;
            }
            ArticleInfo model = new ArticleInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.no = DalHelper.ToStr(dr["no"]);
            model.title = DalHelper.ToStr(dr["title"]);
            model.channel_id = DalHelper.ToInt(dr["channel_id"]);
            model.contents = DalHelper.ToStr(dr["contents"]);
            model.templetfile = DalHelper.ToStr(dr["templetfile"]);
            model.commend = DalHelper.ToBool(dr["commend"]);
            model.stick = DalHelper.ToBool(dr["stick"]);
            model.publish = DalHelper.ToBool(dr["publish"]);
            model.addtime = DalHelper.ToDate(dr["addtime"]);
            foreach (DataColumn col in dr.Table.Columns)
            {
                // Every non-base column is mapped as an extension field. DateTime becomes
                // datetime; int, short, byte and long become integer; anything else, including
                // decimal and bool, becomes string.
                if (Array.IndexOf(baseCols, col.ColumnName.ToLower()) < 0)
                {
                    string type = col.DataType == typeof(DateTime) ? "datetime" : (col.DataType == typeof(int) || col.DataType == typeof(short) || col.DataType == typeof(byte) || col.DataType == typeof(long) ? "integer" : "string");
                    // A null column becomes an empty string through DBNull.ToString, and dates are
                    // rendered in the current culture.
                    model.SetExtField(col.ColumnName, type, dr[col].ToString());
                }
            }
            return model;
        }

        /// <summary>
        /// 按格式输出栏目上一条记录
        /// </summary>
        public string GetPrevFormat(int sysModelId, int channelId, int id, string colNames, string format)
        {
            // Picks the nearest lower id in the same channel. With current id 10 and channel rows
            // 7 and 9, it returns row 9.
            return GetFormat(sysModelId, colNames, format, " and id<" + id + " and [channel_id]=" + channelId + " order by id desc");
        }

        /// <summary>
        /// 按格式输出栏目下一条记录
        /// </summary>
        public string GetNextFormat(int sysModelId, int channelId, int id, string colNames, string format)
        {
            return GetFormat(sysModelId, colNames, format, " and id>" + id + " and [channel_id]=" + channelId + " order by id asc");
        }

        private string GetFormat(int sysModelId, string colNames, string format, string andWhereOrderBy)
        {
            string[] arr = GetArray(sysModelId, colNames, andWhereOrderBy);
            // Placeholders follow the order of colNames: {0} is the first column and {1} the
            // second. Using an index past the selected columns throws FormatException.
            return arr == null ? "" : string.Format(format, arr);
        }

        public StringDictionary GetDictionary(int sysModelId, string colNames, string andWhere)
        {
            // Only the first row is used, and the result is null when nothing matches.
            // StringDictionary keys are case-insensitive, and a repeated column name throws on
            // Add.
            DataTable dt = DalHelper.GetList(TableName(sysModelId), 1, colNames, andWhere);
            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }
            StringDictionary sd = new StringDictionary();
            foreach (DataColumn col in dt.Columns)
            {
                sd.Add(col.ColumnName, dt.Rows[0][col].ToString());
            }
            return sd;
        }

        public DataRow GetDataRow(int sysModelId, int id)
        {
            return DalHelper.GetRow(TableName(sysModelId), " and [id]=" + id);
        }

        /// <summary>
        /// 获得记录(含作者的会员资料)
        /// </summary>
        public DataRow GetUDataRow(int sysModelId, int id)
        {
            // Being a left join, an article whose author has no matching member is still returned,
            // with null member columns.
            DataTable dt = DbHelper.GetDataTable("select top 1 " + UserColumns() + " from " + TableName(sysModelId) + " as a" + UserJoin("") + " where a.id=" + id);
            return (dt != null && dt.Rows.Count > 0) ? dt.Rows[0] : null;
        }

        private static string UserColumns()
        {
            // UserConfig.GetFieldName supplies the real member-table column names, so the users
            // table's own schema decides them.
            return "a.*,b." + UserConfig.GetFieldName("nickname") + ",b." + UserConfig.GetFieldName("grade") + ",b." + UserConfig.GetFieldName("pic");
        }

        private static string UserJoin(string authorColName)
        {
            // With no author column name given, a.[author] is matched against the member username
            // field.
            return " left join " + UserConfig.UsersTableName + " as b on a.[author]=b.[" + (authorColName != "" ? authorColName : UserConfig.GetFieldName("username")) + "]";
        }

        public bool ExistsColumn(int sysModelId, string colNameList)
        {
            return ITable.ExistsColumn(TableName(sysModelId), colNameList);
        }

        #region 增删改
        /// <summary>
        /// With withBase false, only extension fields are written. An extension field that shares a
        /// base column's name, in any case, is skipped so it cannot override that column. The id is
        /// never included.
        /// </summary>
        private static Dictionary<string, object> ToValues(ArticleInfo model, bool withBase)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (withBase)
            {
                values.Add("no", model.no);
                values.Add("title", model.title);
                values.Add("channel_id", model.channel_id);
                values.Add("contents", model.contents);
                values.Add("templetfile", model.templetfile);
                values.Add("commend", model.commend ? 1 : 0);
                values.Add("stick", model.stick ? 1 : 0);
                values.Add("publish", model.publish ? 1 : 0);
                // An unset addtime (MinValue) is stored as the current time.
                values.Add("addtime", model.addtime == DateTime.MinValue ? DateTime.Now : model.addtime);
            }
            foreach (Model_Field field in model.GetExtFields())
            {
                if (Array.IndexOf(baseCols, field.fieldName.ToLower()) < 0)
                {
                    // The indexer is used instead of Add, so a repeated extension field name keeps
                    // its last value instead of throwing.
                    values[field.fieldName] = ToObject(field);
                }
            }
            return values;
        }

        private static object ToObject(Model_Field field)
        {
            if (field.fieldType == "integer")
            {
                // An integer field containing a dot is parsed as a double, so "3.5" is stored as
                // 3.5. double.Parse uses the current culture and throws on text it cannot parse.
                return field.fieldValue != null && field.fieldValue.Contains(".") ? (object)double.Parse(field.fieldValue) : DalHelper.ToInt(field.fieldValue);
            }
            if (field.fieldType == "datetime")
            {
                return DalHelper.ToDate(field.fieldValue);
            }
            // A null string value is stored as an empty string.
            return field.fieldValue ?? "";
        }

        public bool Add(int sysModelId, ArticleInfo model)
        {
            return DalHelper.Insert(TableName(sysModelId), ToValues(model, true));
        }

        public bool Update(int sysModelId, ArticleInfo model)
        {
            return DalHelper.Update(TableName(sysModelId), ToValues(model, true), " and [id]=" + model.id);
        }

        /// <summary>
        /// 保存分页串(isPrevpage为true存入prevpage,否则nextpage)
        /// </summary>
        public bool UpdatePage(int sysModelId, int id, string pagestring, bool isPrevpage)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add(isPrevpage ? "prevpage" : "nextpage", pagestring);
            return DalHelper.Update(TableName(sysModelId), values, " and [id]=" + id);
        }

        /// <summary>
        /// 只修改已设置的扩展字段
        /// </summary>
        public bool UpdateData(int sysModelId, ArticleInfo model)
        {
            Dictionary<string, object> values = ToValues(model, false);
            // Short-circuits to false without a database call when the model has no extension
            // fields.
            return values.Count > 0 && DalHelper.Update(TableName(sysModelId), values, " and [id]=" + model.id);
        }

        /// <summary>
        /// 从文章表移除记录
        /// </summary>
        public bool Delete(int sysModelId, int channelId, int id, bool isToday)
        {
            // The row is removed only when both the id and the channel match.
            return ITable.Delete(TableName(sysModelId), " and [id]=" + id + " and [channel_id]=" + channelId) > 0;
        }

        public bool DeleteData(int sysModelId, int id)
        {
            return ITable.Delete(TableName(sysModelId), " and [id]=" + id) > 0;
        }

        private bool SetFlag(int sysModelId, int id, string colName, bool value)
        {
            // colName is inserted into the SQL as-is and is only ever passed the fixed names
            // below. The flag is written as 1 or 0.
            return DbHelper.ExecuteSql("update " + TableName(sysModelId) + " set " + colName + "=" + (value ? 1 : 0) + " where [id]=" + id) > 0;
        }

        public bool Commend(int sysModelId, int id, bool isCommend) { return SetFlag(sysModelId, id, "commend", isCommend); }
        public bool Stick(int sysModelId, int id, bool isStick) { return SetFlag(sysModelId, id, "stick", isStick); }
        /// <summary>
        /// isRecycle is written straight into publish, so true sets publish to 1.
        /// </summary>
        public bool Publish(int sysModelId, int id, bool isRecycle) { return SetFlag(sysModelId, id, "publish", isRecycle); }
        #endregion

        #region 列表
        public DataTable GetList(int sysModelId, int topCount, string andWhereOrderBy)
        {
            return DalHelper.GetList(TableName(sysModelId), topCount, "*", andWhereOrderBy);
        }

        public DataTable GetList(int sysModelId, int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(TableName(sysModelId), pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }

        /// <summary>
        /// 分页列表(含作者的会员资料)
        /// </summary>
        public DataTable GetUDataList(int sysModelId, int pageSize, int currPageCount, string andWhere, string orderBy, string authorColName, out int recordCount)
        {
            // andWhere must start with " and" or be empty, and the count uses the same filter as
            // the page query.
            recordCount = GetCount(sysModelId, andWhere);
            string pageSql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, "select * from " + TableName(sysModelId) + " where 1=1 " + andWhere, orderBy);
            return DbHelper.GetDataTable(SqlHelper.Join(pageSql, "as a", UserColumns(), UserJoin(authorColName) + SqlHelper.GetJoinOrderBy(orderBy, "a")));
        }

        /// <summary>
        /// 分页列表(含栏目标题channel_title)
        /// </summary>
        public DataTable GetCDataList(int sysModelId, int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            recordCount = GetCount(sysModelId, andWhere);
            string pageSql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, "select * from " + TableName(sysModelId) + " where 1=1 " + andWhere, orderBy);
            return DbHelper.GetDataTable(SqlHelper.Join(pageSql, "as a", "a.*,b.[title] as channel_title", "left join " + Channel.currTableName + " as b on a.channel_id=b.id" + SqlHelper.GetJoinOrderBy(orderBy, "a")));
        }

        /// <summary>
        /// 生成静态页用的列表
        /// </summary>
        public DataTable GetCreateList(int sysModelId, string andWhereOrderBy)
        {
            // Applies no paging, so every row the filter selects is returned for page generation.
            return DalHelper.GetList(TableName(sysModelId), -1, "*", andWhereOrderBy);
        }
        #endregion
    }
}
