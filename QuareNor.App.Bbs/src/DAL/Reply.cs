/*
 * Reads and writes the bbs_reply table by building SQL text and running it through DbHelper. Most
 * queries take a fragment appended after "where 1=1", so callers begin it with "and" or "order
 * by". Add and Delete keep counters in step by calling static Section methods after a successful
 * write. Delete also rebuilds the topic's last-reply data from the newest remaining reply.
 * GetReplyInfo(int) and GetArray both read a single row through GetReader with top 1. GetUDataList
 * pages replies and joins each to its author's user columns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Collections.Specialized;
using System.Collections.Generic;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;

namespace QuareNor.App.Bbs.DAL
{
	/// <summary>
	/// 数据访问类:Reply
	/// </summary>
    public class Reply
    {
        /// <summary>
        /// Table name used by every query here; GetCount wraps it in square brackets.
        /// </summary>
        internal static string currTableName = "bbs_reply";

        #region  BasicMethod



        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(Model.ReplyInfo model)
        {
            // Parameterized update of every column but id, matched on id. addtime is sent as
            // DateTime.ToString text, which uses the current culture's format.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ");
            strSql.Append(currTableName);
            strSql.Append(" set ");
            strSql.Append("[no]=@no,");
            strSql.Append("topic_id=@topic_id,");
            strSql.Append("user_id=@user_id,");
            strSql.Append("ip=@ip,");
            strSql.Append("locked=@locked,");
            strSql.Append("[title]=@title,");
            strSql.Append("[content]=@content,");
            strSql.Append("addtime=@addtime,");
            strSql.Append("tip=@tip,");
            strSql.Append("layer=@layer");
            strSql.Append(" where [id]=@id ");
            DbParameter[] p =
                {
					ParamHelper.MakeParam("@no", model.no),
					ParamHelper.MakeParam("@topic_id", model.topic_id),
					ParamHelper.MakeParam("@user_id", model.user_id),
					ParamHelper.MakeParam("@ip", model.ip),
					ParamHelper.MakeParam("@locked", model.locked),
					ParamHelper.MakeParam("@title", model.title),
					ParamHelper.MakeParam("@content", model.content),
					ParamHelper.MakeParam("@addtime", model.addtime.ToString()),
					ParamHelper.MakeParam("@tip", model.tip),
					ParamHelper.MakeParam("@layer", model.layer),
					ParamHelper.MakeParam("@id", model.id)};
            // True when at least one row changed; an id with no row gives false.
            int rows = DbHelper.ExecuteSql(strSql.ToString(), p);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(List<Model_Field> fields, string andWhere)
        {
            // An empty list returns false before any SQL is built.
            if (fields.Count <= 0)
            {
                return false;
            }
            StringBuilder fSql = new StringBuilder();
            foreach (Model_Field cmsField in fields)
            {
                if (cmsField.fieldType == "integer")
                {
                    // "integer" fields are written unquoted, with null or empty treated as 0. For
                    // example, hits "8" gives ",hits=8".
                    fSql.Append("," + cmsField.fieldName + "=" + (string.IsNullOrEmpty(cmsField.fieldValue) ? "0" : cmsField.fieldValue));
                }
                else
                {
                    // Other fields are quoted with single quotes doubled. For example, O'Neil
                    // becomes ",title='O''Neil'".
                    fSql.Append("," + cmsField.fieldName + "='" + cmsField.fieldValue.Replace("'", "''") + "'");
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ");
            strSql.Append(currTableName);
            strSql.Append(" set ");
            // TrimStart drops the comma added before the first pair, giving "hits=8,title='x'".
            strSql.Append(fSql.ToString().TrimStart(','));
            // An empty andWhere leaves only "where 1=1", which matches every row.
            strSql.Append(" where 1=1 " + andWhere);

            int rows = DbHelper.ExecuteSql(strSql.ToString());
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 获取IDataReader
        /// </summary>
        /// <returns></returns>
        public System.Data.IDataReader GetReader(int topCount, string colNames, string andWhereOrderBy)
        {

            StringBuilder strSql = new StringBuilder();
            // topCount of 0 or less omits the top clause. For example, (1, "[id]", " and id=5")
            // gives "select top 1 [id] from bbs_reply  where 1=1  and id=5". The caller disposes
            // the reader.
            strSql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " " + colNames + " from " + currTableName + "  where 1=1 " + andWhereOrderBy);
            return DbHelper.ExecuteReader(strSql.ToString());
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <returns></returns>
        public QuareNor.App.Bbs.Model.ReplyInfo GetReplyInfo(int id)
        {
            // Returns null when no row is read. A database null becomes "" through ToString, so
            // the checks below skip parsing and leave the model defaults.
            QuareNor.App.Bbs.Model.ReplyInfo cmsModel = new QuareNor.App.Bbs.Model.ReplyInfo();
            bool existed = false;
            // Column names are bracketed in the query, but the reader is indexed below by the bare
            // names.
            using (System.Data.IDataReader sdrReader = GetReader(1, "[id], [no], topic_id, user_id, ip, locked, [title], [content], addtime, tip, layer", " and id="+id))
            {
                if (sdrReader != null)
                {
                    if (sdrReader.Read())
                    {
                        if (sdrReader["id"].ToString() != "")
                        {
                            cmsModel.id = int.Parse(sdrReader["id"].ToString());
                        }
                        cmsModel.no = sdrReader["no"].ToString();
                        if (sdrReader["topic_id"].ToString() != "")
                        {
                            cmsModel.topic_id = int.Parse(sdrReader["topic_id"].ToString());
                        }
                        if (sdrReader["user_id"].ToString() != "")
                        {
                            cmsModel.user_id = int.Parse(sdrReader["user_id"].ToString());
                        }
                        cmsModel.ip = sdrReader["ip"].ToString();
                        if (sdrReader["locked"].ToString() != "")
                        {
                            cmsModel.locked = int.Parse(sdrReader["locked"].ToString());
                        }
                        cmsModel.title = sdrReader["title"].ToString();
                        cmsModel.content = sdrReader["content"].ToString();
                        if (sdrReader["addtime"].ToString() != "")
                        {
                            cmsModel.addtime = DateTime.Parse(sdrReader["addtime"].ToString());
                        }
                        if (sdrReader["tip"].ToString() != "")
                        {
                            cmsModel.tip = int.Parse(sdrReader["tip"].ToString());
                        }
                        if (sdrReader["layer"].ToString() != "")
                        {
                            cmsModel.layer = int.Parse(sdrReader["layer"].ToString());
                        }
                        existed = true;
                    }
                    // Closed inside the using block; the using still disposes the reader
                    // afterwards.
                    sdrReader.Close();
                }
            }
            return existed ? cmsModel : null;
        }
        /// <summary>
        /// 从请求集合得到一个对象实体
        /// </summary>
        public QuareNor.App.Bbs.Model.ReplyInfo GetReplyInfo(NameValueCollection requests)
        {
            // A null collection gives null. A missing key leaves the default, while a present but
            // non-numeric value makes int.Parse or DateTime.Parse throw.
            QuareNor.App.Bbs.Model.ReplyInfo cmsModel = null;
            if (requests != null)
            {
                cmsModel = new  QuareNor.App.Bbs.Model.ReplyInfo();
                if (requests["id"] != null)
                {
                    cmsModel.id = int.Parse(requests["id"]);
                }
                cmsModel.no = requests["no"];
                if (requests["topic_id"] != null)
                {
                    cmsModel.topic_id = int.Parse(requests["topic_id"]);
                }
                if (requests["user_id"] != null)
                {
                    cmsModel.user_id = int.Parse(requests["user_id"]);
                }
                cmsModel.ip = requests["ip"];
                if (requests["locked"] != null)
                {
                    cmsModel.locked = int.Parse(requests["locked"]);
                }
                cmsModel.title = requests["title"];
                cmsModel.content = requests["content"];
                if (requests["addtime"] != null)
                {
                    cmsModel.addtime = DateTime.Parse(requests["addtime"]);
                }
                if (requests["tip"] != null)
                {
                    cmsModel.tip = int.Parse(requests["tip"]);
                }
                if (requests["layer"] != null)
                {
                    cmsModel.layer = int.Parse(requests["layer"]);
                }
            }
            return cmsModel;
        }


        /// <summary>
        /// string数组
        /// </summary>
        /// <param name="colNames">要读取的列名</param>
        /// <param name="andWhereOrderBy">查询条件匹配字串</param>
        /// <returns></returns>
        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            // Brackets are stripped so names match the reader's columns. For example,
            // "[id],[title],user_id,addtime" becomes id, title, user_id, addtime.
            string[] cols = colNames.Replace("[", "").Replace("]", "").Split(',');
            int colCount = cols.Length;
            if (colCount == 0)
            {
                return null;
            }
            bool existed = false;
            // Values keep the order of colNames; null is returned when no row matches.
            string[] vals = new string[colCount];
            using (System.Data.IDataReader sdrReader = GetReader(1, colNames, andWhereOrderBy))
            {
                if (sdrReader != null)
                {
                    if (sdrReader.Read())
                    {
                        existed = true;
                        for (int i = 0; i < colCount; i++)
                        {
                            vals[i] = sdrReader[cols[i]].ToString();
                        }
                    }
                    sdrReader.Close();
                }
            }
            return existed ? vals : null;
        }
        /// <summary>
        /// 获取单个字段值
        /// </summary>
        public object GetSingle(string colName, string andWhereOrderBy)
        {
            // colName is wrapped in brackets here, so callers pass a bare name such as id.
            return DbHelper.GetSingle("select top 1 [" + colName + "] from " + currTableName + " where 1=1 " + andWhereOrderBy);
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [id] from ");
            strSql.Append(currTableName);
            strSql.Append(" where [id]=@id");
            // The id is passed as a parameter rather than placed in the text.
            DbParameter[] p = {ParamHelper.MakeParam("@id", id)};
            return DbHelper.Exists(strSql.ToString(), p);
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [id] from ");
            strSql.Append(currTableName);
            // Only the top 1 id is selected; Exists reports whether the query finds a row.
            strSql.Append(" where 1=1 " + andWhereOrderBy);
            return DbHelper.Exists(strSql.ToString());
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + currTableName);
            // Only an exact empty string omits the where clause; any other fragment follows "where
            // 1=1".
            if (andWhereOrderBy != "")
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // Same top rule as GetReader: 0 or less selects all matching rows.
            strSql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " * from " + currTableName);
            if (andWhereOrderBy != "")
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }
        /// <summary>
        /// 获得分页数据
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string strSql, string orderBy)
        {
            // strSql must be a complete select; SqlHelper.GetPagingString wraps it using page
            // size, current page and total record count.
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql, orderBy));
        }
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // The where clause is added only for a non-empty andWhere before paging wraps the
            // query.
            strSql.Append("select " + colNames + " from " + currTableName);
            if (andWhere != "")
            {
                strSql.Append(" where 1=1 " + andWhere);
            }
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy));
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(QuareNor.App.Bbs.Model.ReplyInfo model)
        {
            // id is not inserted; Add reads it back afterwards by matching on no.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ");
            strSql.Append(currTableName);
            strSql.Append("([no],topic_id,user_id,ip,locked,[title],[content],addtime,tip,layer)");
            strSql.Append(" values (");
            strSql.Append("@no,@topic_id,@user_id,@ip,@locked,@title,@content,@addtime,@tip,@layer)");
            DbParameter[] p =
                {
					ParamHelper.MakeParam("@no", model.no),
					ParamHelper.MakeParam("@topic_id", model.topic_id),
					ParamHelper.MakeParam("@user_id", model.user_id),
					ParamHelper.MakeParam("@ip", model.ip),
					ParamHelper.MakeParam("@locked", model.locked),
					ParamHelper.MakeParam("@title", model.title),
					ParamHelper.MakeParam("@content", model.content),
					ParamHelper.MakeParam("@addtime", model.addtime.ToString()),
					ParamHelper.MakeParam("@tip", model.tip),
					ParamHelper.MakeParam("@layer", model.layer)};

            // Counter and last-reply updates run only when the insert reports a row.
            if (DbHelper.ExecuteSql(strSql.ToString(), p) > 0)
            {
                //增加回复计数
                object objectID = GetSingle("id", "and [no]='" + (model.no ?? "").Replace("'", "''") + "'");
                // The new id is taken from the row whose no equals model.no, with quotes doubled
                // and null treated as "". Then the author counter gets true and the topic counter
                // true, in that order.
                Section.UserReply(model.user_id, true);
                Section.RemoveReplyCount(model.topic_id, true);
                // The last-reply time is DateTime.Now, not model.addtime, and the user shown is
                // the author's nickname.
                Section.SetLastReply(model.topic_id, int.Parse(objectID.ToString()), model.title, IUser.GetUserNickname(model.user_id), DateTime.Now);

                return true;
            }
            return false;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ");
            strSql.Append(currTableName);
            strSql.Append(" where [id]=@id");
            DbParameter[] p = {ParamHelper.MakeParam("@id", id)};

            // The reply is read before deleting so its author, topic and addtime are known; an
            // unknown id returns false with no delete.
            QuareNor.App.Bbs.Model.ReplyInfo model = GetReplyInfo(id);
            if (model != null)
            {
                if (DbHelper.ExecuteSql(strSql.ToString(), p) > 0)
                {
                    //减少回复计数
                    Section.UserReply(model.user_id, false);
                    // The second argument is true only for a reply added more than a day ago. For
                    // example, addtime two days back gives true, and three hours back gives false.
                    Section.RemoveReplyCount(model.topic_id, (model.addtime < DateTime.Now.AddDays(-1) ? true : false));
                    // Last-reply data is set from the newest remaining reply of the topic, or cleared when none is left.
                    string[] last = GetArray("[id],[title],user_id,addtime", " and topic_id=" + model.topic_id + " order by [id] desc");
                    if (last != null)
                    {
                        // last holds id, title, user_id and addtime in that order. An empty
                        // addtime falls back to the current time.
                        Section.SetLastReply(model.topic_id, int.Parse(last[0]), last[1], IUser.GetUserNickname(int.Parse(last[2])), last[3] != "" ? DateTime.Parse(last[3]) : DateTime.Now);
                    }
                    else
                    {
                        // With no replies left, the topic's last reply becomes id 0 with empty
                        // title and user.
                        Section.SetLastReply(model.topic_id, 0, "", "", DateTime.Now);
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获得记录总数
        /// </summary>
        public static int GetCount(string andWhereOrderBy)
        {
            // A null result from GetSingle gives 0.
            string sqlString = "select count(1) from [" + currTableName + "] where 1=1 " + andWhereOrderBy;
            object o = DbHelper.GetSingle(sqlString);
            return o != null ? int.Parse(o.ToString()) : 0;
        }

        /// <summary>
        /// 分页获取回复列表（含用户信息）
        /// </summary>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public DataTable GetUDataList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            // recordCount is counted with the same andWhere before paging, so the pager receives
            // the total of matching replies rather than one page.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * from " + currTableName);
            sbSql.Append(" where 1=1 ");
            sbSql.Append(andWhere);
            recordCount = GetCount(andWhere);

            StringBuilder sqlString = new StringBuilder();
            // All reply columns as a, plus user columns whose real names come from
            // UserConfig.GetFieldName.
            sqlString.Append("a.*,");
            sqlString.Append("b." + UserConfig.GetFieldName("username") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("nickname") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("grade") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("pic") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("integral") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("medal") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("mark") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("topic_count") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("reply_count") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("create_time") + ",");
            sqlString.Append("b." + UserConfig.GetFieldName("login_time"));

            // Paging is applied to the reply query first, then the page is left-joined to the
            // users table on user_id. Replies without a matching user still appear, with null user
            // columns.
            string sql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, sbSql.ToString(), orderBy);
            sql = SqlHelper.Join(sql, "as a", sqlString.ToString(), "left join " + UserConfig.UsersTableName + " as b on a.user_id=b." + UserConfig.GetFieldName("id") + SqlHelper.GetJoinOrderBy(orderBy, "a"));
            
            return DbHelper.GetDataTable(sql);
        }
        #endregion  BasicMethod
    }
}
