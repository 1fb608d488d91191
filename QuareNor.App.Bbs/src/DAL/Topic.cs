/*
 * Reads and writes rows of the bbs_topic table as TopicInfo objects, builds SQL text and runs it
 * through DbHelper, with SqlHelper doing the paging. Most query methods take a raw fragment that
 * goes after "where 1=1", so callers start it with "and" or "order by". GetReader is the shared
 * path for one-row reads: GetTopicInfo and GetArray open a reader through it and close it
 * themselves. Add and Delete change the per-user and per-section counters and the section's
 * last-topic fields through Section, and only after the row change has affected a row. The paged
 * GetUDataList counts the rows first, then joins one page of topics to the user table that
 * UserConfig names.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Globalization;
using QuareNor.Database.Common.Simple;
using QuareNor.App.Bbs.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.BLL;

namespace QuareNor.App.Bbs.DAL
{
	/// <summary>
	/// Holds no instance state and works only from currTableName and static helpers, so any
	/// instance behaves the same as any other.
	/// </summary>
	public class Topic
	{
		/// <summary>
		/// Every statement in this class uses this table name. It is internal static, so code
		/// elsewhere in the assembly can read it, and changing it points every query at another
		/// table.
		/// </summary>
		internal static string currTableName = "bbs_topic";//当前表名

		#region 基本方法====================================================
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <returns></returns>
        public bool Update(TopicInfo model)
        {
            // Overwrites every column of the row whose id equals model.id, counters such as hits
            // and reply_count included. A model that was not loaded from the row first therefore
            // writes its default values into those columns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("[no]=@no,");
            strSql.Append("section_id=@section_id,");
            strSql.Append("user_id=@user_id,");
            strSql.Append("ip=@ip,");
            strSql.Append("locked=@locked,");
            strSql.Append("[title]=@title,");
            strSql.Append("subtitle=@subtitle,");
            strSql.Append("keyword=@keyword,");
            strSql.Append("[description]=@description,");
            strSql.Append("images=@images,");
            strSql.Append("[content]=@content,");
            strSql.Append("addtime=@addtime,");
            strSql.Append("author=@author,");
            strSql.Append("url=@url,");
            strSql.Append("tip=@tip,");
            strSql.Append("tag=@tag,");
            strSql.Append("hits=@hits,");
            strSql.Append("orders=@orders,");
            strSql.Append("commend=@commend,");
            strSql.Append("stick=@stick,");
            strSql.Append("publish=@publish,");
            strSql.Append("attach_idlist=@attach_idlist,");
            strSql.Append("reply_count=@reply_count,");
            strSql.Append("last_reply_id=@last_reply_id,");
            strSql.Append("last_reply_title=@last_reply_title,");
            strSql.Append("last_reply_user=@last_reply_user,");
            strSql.Append("last_reply_time=@last_reply_time");
            strSql.Append(" where [id]=@id ");
            // addtime and last_reply_time are sent as ToString() text in the current thread
            // culture, so the database must accept that text as a date.
            DbParameter[] parameters = {
                    ParamHelper.MakeParam("@no", model.no),
                    ParamHelper.MakeParam("@section_id", model.section_id),
                    ParamHelper.MakeParam("@user_id", model.user_id),
                    ParamHelper.MakeParam("@ip", model.ip),
                    ParamHelper.MakeParam("@locked", model.locked),
                    ParamHelper.MakeParam("@title", model.title),
                    ParamHelper.MakeParam("@subtitle", model.subtitle),
                    ParamHelper.MakeParam("@keyword", model.keyword),
                    ParamHelper.MakeParam("@description", model.description),
                    ParamHelper.MakeParam("@images", model.images),
                    ParamHelper.MakeParam("@content", model.content),
                    ParamHelper.MakeParam("@addtime", model.addtime.ToString()),
                    ParamHelper.MakeParam("@author", model.author),
                    ParamHelper.MakeParam("@url", model.url),
                    ParamHelper.MakeParam("@tip", model.tip),
                    ParamHelper.MakeParam("@tag", model.tag),
                    ParamHelper.MakeParam("@hits", model.hits),
                    ParamHelper.MakeParam("@orders", model.orders),
                    ParamHelper.MakeParam("@commend", model.commend),
                    ParamHelper.MakeParam("@stick", model.stick),
                    ParamHelper.MakeParam("@publish", model.publish),
                    ParamHelper.MakeParam("@attach_idlist", model.attach_idlist),
                    ParamHelper.MakeParam("@reply_count", model.reply_count),
                    ParamHelper.MakeParam("@last_reply_id", model.last_reply_id),
                    ParamHelper.MakeParam("@last_reply_title", model.last_reply_title),
                    ParamHelper.MakeParam("@last_reply_user", model.last_reply_user),
                    ParamHelper.MakeParam("@last_reply_time", model.last_reply_time.ToString()),
                    ParamHelper.MakeParam("@id", model.id)};
            // Returns true when DbHelper.ExecuteSql reports more than zero affected rows, which
            // means a row with this id existed.
            return DbHelper.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
        /// <summary>
        /// 更新记录(自定义字段)
        /// </summary>
        /// <param name="fields">字段列表</param>
        /// <param name="andWhere">附加条件</param>
        /// <returns></returns>
        public bool Update(List<Model_Field> fields, string andWhere)
        {
            // An empty list returns false without touching the database. A null list throws at
            // Count.
            if (fields.Count <= 0) return false;
            // Collects the comma-prefixed assignments of the SET clause, not a where clause.
            StringBuilder whereSql = new StringBuilder();
            foreach (Model_Field m in fields)
            {
                // Integer fields are written without quotes. A null or empty value becomes 0. Any
                // other value is trimmed, parsed as a long with the invariant culture and written
                // back out, so " 42 " becomes 42. Non-numeric text throws FormatException, and
                // text beyond the long range throws OverflowException.
                if (m.fieldType == "integer")
                {
                    whereSql.Append("," + m.fieldName + "=" + (string.IsNullOrEmpty(m.fieldValue) ? "0" : long.Parse(m.fieldValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)));
                }
                else
                {
                    // Any other field type is written as a quoted literal with each single quote
                    // doubled, so it's becomes 'it''s'. A null fieldValue throws here.
                    whereSql.Append("," + m.fieldName + "='" + m.fieldValue.Replace("'", "''") + "'");
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            // TrimStart removes only the comma in front of the first entry, so ",hits=5,title='x'"
            // becomes "hits=5,title='x'".
            strSql.Append(whereSql.ToString().TrimStart(','));
            // andWhere is appended as given after "where 1=1", so an empty string matches, and
            // updates, every row of the table.
            strSql.Append(" where 1=1 " + andWhere);
            return DbHelper.ExecuteSql(strSql.ToString()) > 0;
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="topCount">前面行数</param>
        /// <param name="colNames">指定列</param>
        /// <param name="andWhereOrderBy">附加条件orderBy</param>
        /// <returns></returns>
        public IDataReader GetReader(int topCount, string colNames, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // A topCount above zero adds "top n", so 1 gives "select top 1 ...". Zero or less
            // reads every matching row. The caller owns the returned reader and must close it.
            strSql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " " + colNames + " from " + currTableName + "  where 1=1 " + andWhereOrderBy);
            return DbHelper.ExecuteReader(strSql.ToString());
        }
        /// <summary>
        /// 得到一条数据实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TopicInfo GetTopicInfo(int id)
        {
            // resultbool records whether a row was read, so that a missing id returns null instead
            // of an empty TopicInfo.
            bool resultbool = false;
            TopicInfo model = new TopicInfo();
            // The condition is built from an int, so it is always a plain number such as " and
            // id=15".
            IDataReader dr = GetReader(1, "[id], [no], section_id, user_id, ip, locked, [title], subtitle, keyword, [description], images, [content], addtime, author, url, tip, tag, hits, orders, commend, stick, publish, attach_idlist, reply_count, last_reply_id, last_reply_title, last_reply_user, last_reply_time", " and id=" + id);
            if (dr != null)
            {
                if (dr.Read())
                {
                    // Number and date columns are parsed only when their text is not empty,
                    // because a DBNull turns into "" through ToString(). A skipped field keeps the
                    // value the new TopicInfo started with.
                    if (dr["id"].ToString() != "")
                    {
                        model.id = int.Parse(dr["id"].ToString());
                    }
                    // String columns are copied as text, so a null column becomes "" rather than
                    // null.
                    model.no = dr["no"].ToString();
                    if (dr["section_id"].ToString() != "")
                    {
                        model.section_id = int.Parse(dr["section_id"].ToString());
                    }
                    if (dr["user_id"].ToString() != "")
                    {
                        model.user_id = int.Parse(dr["user_id"].ToString());
                    }
                    model.ip = dr["ip"].ToString();
                    if (dr["locked"].ToString() != "")
                    {
                        model.locked = int.Parse(dr["locked"].ToString());
                    }
                    model.title = dr["title"].ToString();
                    model.subtitle = dr["subtitle"].ToString();
                    model.keyword = dr["keyword"].ToString();
                    model.description = dr["description"].ToString();
                    model.images = dr["images"].ToString();
                    model.content = dr["content"].ToString();
                    if (dr["addtime"].ToString() != "")
                    {
                        // The value goes out to text and back through DateTime.Parse, both in the
                        // current culture.
                        model.addtime = DateTime.Parse(dr["addtime"].ToString());
                    }
                    model.author = dr["author"].ToString();
                    model.url = dr["url"].ToString();
                    if (dr["tip"].ToString() != "")
                    {
                        model.tip = int.Parse(dr["tip"].ToString());
                    }
                    model.tag = dr["tag"].ToString();
                    if (dr["hits"].ToString() != "")
                    {
                        model.hits = int.Parse(dr["hits"].ToString());
                    }
                    if (dr["orders"].ToString() != "")
                    {
                        model.orders = int.Parse(dr["orders"].ToString());
                    }
                    if (dr["commend"].ToString() != "")
                    {
                        model.commend = int.Parse(dr["commend"].ToString());
                    }
                    if (dr["stick"].ToString() != "")
                    {
                        model.stick = int.Parse(dr["stick"].ToString());
                    }
                    if (dr["publish"].ToString() != "")
                    {
                        model.publish = int.Parse(dr["publish"].ToString());
                    }
                    model.attach_idlist = dr["attach_idlist"].ToString();
                    if (dr["reply_count"].ToString() != "")
                    {
                        model.reply_count = int.Parse(dr["reply_count"].ToString());
                    }
                    if (dr["last_reply_id"].ToString() != "")
                    {
                        model.last_reply_id = int.Parse(dr["last_reply_id"].ToString());
                    }
                    model.last_reply_title = dr["last_reply_title"].ToString();
                    model.last_reply_user = dr["last_reply_user"].ToString();
                    if (dr["last_reply_time"].ToString() != "")
                    {
                        model.last_reply_time = DateTime.Parse(dr["last_reply_time"].ToString());
                    }
                    resultbool = true;
                }
                // The reader is closed here because it never leaves this method. It is closed
                // whether or not a row was found.
                dr.Close();
            }
            if (resultbool)
            {
                return model;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 得到一条数据实体
        /// </summary>
        /// <param name="requests">Requst.Form</param>
        /// <returns></returns>
        public TopicInfo GetTopicInfo(NameValueCollection requests)
        {
            // Builds a TopicInfo from posted name/value pairs without touching the database. A
            // null collection returns null.
            TopicInfo model= null;
            if (requests != null)
            {
                model = new TopicInfo();
                // Number and date keys are parsed only when they are present, so an absent key
                // keeps the default. A key that is present but empty or non-numeric makes
                // int.Parse throw FormatException.
                if (requests["id"] != null)
                {
                    model.id = int.Parse(requests["id"]);
                }
                // String keys are assigned directly, so an absent key gives null here, where the
                // database overload gives "".
                model.no = requests["no"];
                if (requests["section_id"] != null)
                {
                    model.section_id =int.Parse(requests["section_id"]);
                }
                if (requests["user_id"] != null)
                {
                    model.user_id =int.Parse(requests["user_id"]);
                }
                model.ip =requests["ip"];
                if (requests["locked"] != null)
                {
                    model.locked =int.Parse(requests["locked"]);
                }
                model.title =requests["title"];
                model.subtitle =requests["subtitle"];
                model.keyword =requests["keyword"];
                model.description =requests["description"];
                model.images =requests["images"];
                model.content =requests["content"];
                if (requests["addtime"] != null)
                {
                    // Parsed in the current culture, so the posted text must follow that culture's
                    // date format.
                    model.addtime =DateTime.Parse(requests["addtime"]);
                }
                model.author =requests["author"];
                model.url =requests["url"];
                if (requests["tip"] != null)
                {
                    model.tip =int.Parse(requests["tip"]);
                }
                model.tag =requests["tag"];
                if (requests["hits"] != null)
                {
                    model.hits =int.Parse(requests["hits"]);
                }
                if (requests["orders"] != null)
                {
                    model.orders =int.Parse(requests["orders"]);
                }
                if (requests["commend"] != null)
                {
                    model.commend =int.Parse(requests["commend"]);
                }
                if (requests["stick"] != null)
                {
                    model.stick =int.Parse(requests["stick"]);
                }
                if (requests["publish"] != null)
                {
                    model.publish =int.Parse(requests["publish"]);
                }
                model.attach_idlist =requests["attach_idlist"];
                if (requests["reply_count"] != null)
                {
                    model.reply_count =int.Parse(requests["reply_count"]);
                }
                if (requests["last_reply_id"] != null)
                {
                    model.last_reply_id =int.Parse(requests["last_reply_id"]);
                }
                model.last_reply_title =requests["last_reply_title"];
                model.last_reply_user = requests["last_reply_user"];
                if (requests["last_reply_time"] != null)
                {
                    model.last_reply_time = DateTime.Parse(requests["last_reply_time"]);
                }
            }
            return model;
        }
        /// <summary>
        /// 得到一条记录
        /// </summary>
        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            // Brackets are removed and the names are split on commas to give the keys for reading
            // the row, so "[id],[title]" gives id and title. A space after a comma stays in the
            // key, which is why callers such as Delete pass "id,title,user_id,addtime".
            string[] cNames = colNames.Replace("[", "").Replace("]", "").Split(',');
            int cNameLen = cNames.Length;
            if (cNameLen == 0) return null;

            bool resultbool = false;
            // Each value is returned as text in the order of colNames, with a null column as "".
            // The method returns null when no row matches.
            string[] strArray = new string[cNameLen];
            IDataReader dr = GetReader(1, colNames, andWhereOrderBy);
            if (dr != null)
            {
                if (dr.Read())
                {
                    resultbool = true;
                    for (int i = 0; i < cNameLen; i++)
                    {
                        strArray[i] = dr[cNames[i]].ToString();
                    }
                }
                dr.Close();
            }
            if (resultbool)
            {
                return strArray;
            }
            return null;
        }
        /// <summary>
        /// 得到一条记录
        /// </summary>
        public object GetSingle(string colName, string andWhereOrderBy)
        {
            // colName is wrapped in brackets, so it must be one bare column name. The first row's
            // value is returned as DbHelper.GetSingle gives it, and Add parses that value as the
            // new id.
            return DbHelper.GetSingle("select top 1 [" + colName + "] from " + currTableName + " where 1=1 " + andWhereOrderBy);
        }
        /// <summary>
        /// 判断是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            // A parameterized lookup of one id. The result comes straight from DbHelper.Exists.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [id] from ");
            strSql.Append(currTableName);
            strSql.Append(" where [id]=@id");
            DbParameter[] parameters = {
				ParamHelper.MakeParam("@id", id)};
            return DbHelper.Exists(strSql.ToString(), parameters);
        }
        /// <summary>
        /// 是否存在记录
        /// </summary>
        public bool Exists(string andWhereOrderBy)
        {
            // The fragment goes in as given after "where 1=1", so an empty string asks whether the
            // table has any row at all.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [id] from ");
            strSql.Append(currTableName);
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
            // An empty string leaves out the where clause. Any other text must begin with "and" or
            // "order by", because it follows "where 1=1".
            if (andWhereOrderBy != "") strSql.Append(" where 1=1 " + andWhereOrderBy);
            return DbHelper.GetDataTable(strSql.ToString());
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // With topCount 10 this gives "select top 10 * from bbs_topic". With 0 or less it
            // reads every matching row.
            strSql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " * from " + currTableName);
            if (andWhereOrderBy != "") strSql.Append(" where 1=1 " + andWhereOrderBy);
            return DbHelper.GetDataTable(strSql.ToString());

        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string strSql, string orderBy)
        {
            // The query passed in is already complete. Its paging is handled inside
            // SqlHelper.GetPagingString, which receives pageSize, currPageCount and recordCount as
            // given.
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql, orderBy));
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            // Builds the base query from colNames and andWhere, leaving out the where clause when
            // andWhere is empty, and passes it to the paging helper together with orderBy.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + colNames + " from " + currTableName);
            if (andWhere != "") strSql.Append(" where 1=1 " + andWhere);
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy));
        }
        /// <summary>
        /// 总记录数
        /// </summary>
        public int GetCount(string andWhereOrderBy)
        {
            // A null result becomes 0. Any other result is parsed from its text, so a scalar 17
            // gives 17.
            string strSql = "select count(1) from [" + currTableName + "] where 1=1 " + andWhereOrderBy;
            object obj = DbHelper.GetSingle(strSql);
            return (obj == null) ? 0 : int.Parse(obj.ToString());
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(TopicInfo model)
        {
            // The id column is left out of the insert. The new id is read back afterwards through
            // the row's no value.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + currTableName + "(");
            strSql.Append("[no],section_id,user_id,ip,locked,[title],subtitle,keyword,[description],images,[content],addtime,author,url,tip,tag,hits,orders,commend,stick,publish,attach_idlist,reply_count,last_reply_id,last_reply_title,last_reply_user,last_reply_time)");
            strSql.Append(" values (");
            strSql.Append("@no,@section_id,@user_id,@ip,@locked,@title,@subtitle,@keyword,@description,@images,@content,@addtime,@author,@url,@tip,@tag,@hits,@orders,@commend,@stick,@publish,@attach_idlist,@reply_count,@last_reply_id,@last_reply_title,@last_reply_user,@last_reply_time)");
            DbParameter[] parameters = {
					ParamHelper.MakeParam("@no",model.no),
					ParamHelper.MakeParam("@section_id",model.section_id),
					ParamHelper.MakeParam("@user_id",model.user_id),
					ParamHelper.MakeParam("@ip",model.ip),
					ParamHelper.MakeParam("@locked",model.locked),
					ParamHelper.MakeParam("@title",model.title),
					ParamHelper.MakeParam("@subtitle",model.subtitle),
					ParamHelper.MakeParam("@keyword",model.keyword),
					ParamHelper.MakeParam("@description",model.description),
					ParamHelper.MakeParam("@images",model.images),
					ParamHelper.MakeParam("@content",model.content),
					ParamHelper.MakeParam("@addtime",model.addtime.ToString()),
					ParamHelper.MakeParam("@author",model.author),
					ParamHelper.MakeParam("@url",model.url),
					ParamHelper.MakeParam("@tip",model.tip),
					ParamHelper.MakeParam("@tag",model.tag),
					ParamHelper.MakeParam("@hits",model.hits),
					ParamHelper.MakeParam("@orders",model.orders),
					ParamHelper.MakeParam("@commend",model.commend),
					ParamHelper.MakeParam("@stick",model.stick),
					ParamHelper.MakeParam("@publish",model.publish),
					ParamHelper.MakeParam("@attach_idlist",model.attach_idlist),
					ParamHelper.MakeParam("@reply_count",model.reply_count),
					ParamHelper.MakeParam("@last_reply_id",model.last_reply_id),
					ParamHelper.MakeParam("@last_reply_title",model.last_reply_title),
					ParamHelper.MakeParam("@last_reply_user",model.last_reply_user),
					ParamHelper.MakeParam("@last_reply_time",model.last_reply_time.ToString())};
            // The statistics change only when the insert affected a row. The new id is looked up
            // by model.no, with quotes doubled and null treated as "", so no must be unique or
            // another row's id can come back. Section then gets the user's topic-count change, the
            // section's count change and the last-topic fields, stamped with DateTime.Now rather
            // than model.addtime.
            if (DbHelper.ExecuteSql(strSql.ToString(), parameters) > 0)
            {
                //刷新各项统计
                object obj = GetSingle("id", "and [no]='" + (model.no ?? "").Replace("'", "''") + "'");
                //发布者发帖数添加
                Section.UserTopic(model.user_id, true);
                //删除板块主题数加1(好像没有意义)
                Section.RemoveTopicCount(model.section_id, true);
                //板块最后主题
                Section.SetLastTopic(model.section_id, int.Parse(obj.ToString()), model.title, IUser.GetUserNickname(model.user_id), DateTime.Now);

                return true;
            }
            return false;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <returns></returns>
        public bool Delete(int id)
        {
            // The row is loaded before it is deleted, because its user_id, section_id and addtime
            // drive the counter updates afterwards. A missing id returns false and the delete
            // never runs.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from " + currTableName);
            strSql.Append(" where [id]=@id");
            DbParameter[] parameters = { ParamHelper.MakeParam("@id", id) };
            TopicInfo model = GetTopicInfo(id);
            if (model != null)
            {
                // The counters change only when the delete affected a row. RemoveTopicCount gets
                // true when the topic was added within the last 24 hours, so one added 3 hours ago
                // passes true and one added 2 days ago passes false.
                if (DbHelper.ExecuteSql(strSql.ToString(), parameters) > 0)
                {
                    //刷新各项统计
                    //发布者发帖数-1
                    Section.UserTopic(model.user_id, false);
                    //删除板块主题数-1
                    Section.RemoveTopicCount(model.section_id, model.addtime > DateTime.Now.AddDays(-1));
                    //板块最后主题(取剩下的最新主题)
                    string[] last = GetArray("id,title,user_id,addtime", " and section_id=" + model.section_id + " order by id desc");
                    // The remaining topic with the highest id becomes the section's last topic,
                    // with its values read as text and parsed. When no topic remains, the
                    // last-topic fields are set to id 0, an empty title, an empty user and the
                    // current time.
                    if (last != null)
                        Section.SetLastTopic(model.section_id, int.Parse(last[0]), last[1], IUser.GetUserNickname(int.Parse(last[2])), DateTime.Parse(last[3]));
                    else
                        Section.SetLastTopic(model.section_id, 0, "", "", DateTime.Now);
                    
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 扩展方法====================================================
        /// <summary>
        /// 获得所有主题(含用户名称等)
        /// </summary>
        public DataTable GetUDataList(string andWhere)
        {
            // A left join keeps topics that have no matching user, and those rows get null user
            // columns. The user's reply_count is aliased u_reply_count so that it does not clash
            // with the topic's own reply_count from a.*.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select a.*,");
            strSql.Append("b." + UserConfig.GetFieldName("username") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("nickname") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("grade") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("pic") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("integral") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("medal") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("mark") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("topic_count") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("reply_count") + " as u_reply_count,");
            strSql.Append("b." + UserConfig.GetFieldName("create_time") + ",");
            strSql.Append("b." + UserConfig.GetFieldName("login_time"));
            strSql.Append(" from " + currTableName);
            strSql.Append(" as a left join " + UserConfig.UsersTableName + " as b on a.user_id=b." + UserConfig.GetFieldName("id") + " where 1=1 ");
            // Each "and " in the condition becomes "and a.", so plain column names refer to the
            // topic table. For example, " and section_id=3" becomes " and a.section_id=3".
            if (andWhere != "") strSql.Append(andWhere.Replace("and ", "and a."));
            return DbHelper.GetDataTable(strSql.ToString());
        }
        /// <summary>
        /// 得到所有数据(含用户名称，未分页调用)
        /// </summary>
        public DataTable GetUDataList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            //获得查询语句
            StringBuilder strSql = new StringBuilder();
            // The plain topic query is built first, without the join, so that both the count and
            // the paging run against bbs_topic alone.
            strSql.Append("select * from " + currTableName);
            strSql.Append(" where 1=1 ");
            strSql.Append(andWhere);
            // The total is counted with the same condition, is returned through recordCount and is
            // passed to GetPagingString.
            recordCount = GetCount(andWhere);

            //附加字段
            StringBuilder joinCols = new StringBuilder();
            joinCols.Append("a.*,");
            joinCols.Append("b." + UserConfig.GetFieldName("username") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("nickname") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("grade") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("pic") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("integral") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("medal") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("mark") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("topic_count") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("reply_count") + " as u_reply_count,");
            joinCols.Append("b." + UserConfig.GetFieldName("create_time") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("login_time"));

            //合成分页语句
            string pageSql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy);
            // SqlHelper.Join takes the paged query as alias a, adds joinCols and the left join to
            // the user table, and appends what GetJoinOrderBy returns for orderBy with alias a.
            pageSql = SqlHelper.Join(pageSql, "as a", joinCols.ToString(), "left join " + UserConfig.UsersTableName + " as b on a.user_id=b." + UserConfig.GetFieldName("id") + SqlHelper.GetJoinOrderBy(orderBy, "a"));
            return DbHelper.GetDataTable(pageSql);
        }
        #endregion
    }
}
