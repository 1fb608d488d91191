/*
 * Reads and writes rows of the comment table by building SQL text and running it through DbHelper.
 * Single-row loads go through the private GetReader, which puts "where 1=1" before the caller's
 * fragment so that fragment can start with " and". The list, paging, id and count queries filter
 * on sys_model_id first and then append the caller's andWhere text as it stands. Add and
 * UpdateContent quote text values after passing them through StringHelper.SqlFilter. Numbers are
 * written as literals, and locked is stored as 1 or 0.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using QuareNor.Safe;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Database;
using QuareNor.Database.Common.Simple;


namespace QuareNor.Cms.DAL
{
	public class Comment
    {
        /// <summary>
        /// This is computed once, when the type is first used. Later changes to
        /// WebConfig.TablePrefix are not picked up by this class.
        /// </summary>
        internal static string currTableName = WebConfig.TablePrefix + "comment";
        /// <summary>
        /// Returns null when no row has this id or when the reader is null. Every column is read as
        /// text and then parsed, so a NULL in a numeric or date column makes int.Parse or
        /// DateTime.Parse throw.
        /// </summary>
        public CommentInfo GetCommentInfo(int id)
        {
            CommentInfo model = null;
            // A top count of 1 with this fragment yields "select top 1 * from <table> where 1=1
            // and id=N".
            IDataReader reader = GetReader(1, "*", " and id=" + id);
            if (reader != null)
            {
                if (reader.Read())
                {
                    model = new CommentInfo();
                    model.id =  int.Parse(reader["id"].ToString());
				    model.sys_model_id =  int.Parse(reader["sys_model_id"].ToString());
				    model.channel_id =  int.Parse(reader["channel_id"].ToString());
				    model.username =  reader["username"].ToString();
				    model.ip =  reader["ip"].ToString();
				    // Only the exact text "1" maps to true; any other stored value reads as
				    // unlocked.
				    model.locked =  (reader["locked"].ToString() == "1") ? true : false;
				    model.title =  reader["title"].ToString();
				    model.content =  reader["content"].ToString();
				    model.addtime =  DateTime.Parse(reader["addtime"].ToString());
				    model.article_id =  int.Parse(reader["article_id"].ToString());
				    model.address =  reader["address"].ToString();
				    model.tip =  int.Parse(reader["tip"].ToString());
				    model.layer =  int.Parse(reader["layer"].ToString());
                }
                // The reader is closed here whether or not a row was found.
                reader.Close();
            }
            return model;
        }
		
        private int GetArticleId(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 article_id from " + currTableName);
            strSql.Append(" where id=" + id.ToString());
            object obj = DbHelper.GetSingle(strSql.ToString());
            return (obj != null) ? int.Parse(obj.ToString()) : 0;
        }

        /// <summary>
        /// Inserts a new comment and returns true when at least one row was affected. The id column
        /// is not listed, so the table assigns it.
        /// </summary>
        public bool Add(CommentInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + currTableName + "(");
            strSql.Append("sys_model_id,channel_id,username,ip,locked,title,content,addtime,article_id,address,tip,layer");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append(model.sys_model_id.ToString() + ",");
            strSql.Append(model.channel_id.ToString() + ",");
            strSql.Append("'" + StringHelper.SqlFilter(model.username) + "',");
            strSql.Append("'" + StringHelper.SqlFilter(model.ip) + "',");
            strSql.Append((model.locked ? "1" : "0") + ",");
            strSql.Append("'" + StringHelper.SqlFilter(model.title) + "',");
            strSql.Append("'" + StringHelper.SqlFilter(model.content) + "',");
            // The stored time comes from the database clock, Now() on Access and getdate()
            // otherwise, so model.addtime is never written.
            strSql.Append((WebConfig.IsAccess) ? "Now()," : "getdate(),");
            strSql.Append(model.article_id.ToString() + ",");
            strSql.Append("'" + StringHelper.SqlFilter(model.address) + "',");
            strSql.Append(model.tip.ToString() + ",");
            strSql.Append(model.layer.ToString());
            strSql.Append(")");
            if (DbHelper.ExecuteSql(strSql.ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces the content and layer of one comment. The result is true when at least one row
        /// matched the id.
        /// </summary>
        public bool UpdateContent(int id, int layer, string content)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("content='" + StringHelper.SqlFilter(content) + "',layer=" + layer.ToString());
            strSql.Append(" where id=" + id.ToString());
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        /// <summary>
        /// Overwrites the tip count with the given value. AddTip increments it instead.
        /// </summary>
        public bool UpdateTip(int id, int tip)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("tip=" + tip.ToString());
            strSql.Append(" where id=" + id.ToString());
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        public bool UpdateLocked(int id,bool locked)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("locked=" + (locked?"1":"0"));
            strSql.Append(" where id=" + id.ToString());
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        /// <summary>
        /// The increment happens inside a single UPDATE rather than as a read followed by a write,
        /// so concurrent calls each add one. Returns false when no row has this id.
        /// </summary>
        public bool AddTip(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("tip=tip+1");
            strSql.Append(" where id=" + id.ToString());
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        public bool Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from " + currTableName);
            strSql.Append(" where id=" + id.ToString());
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }
         /// <summary>
         /// A topCount of -1 drops the top clause and returns all rows. andWhere must be empty or
         /// begin with " and", because it follows "where 1=1 ". The caller owns the returned reader
         /// and must close it.
         /// </summary>
         private IDataReader GetReader(int topCount, string colNames, string andWhere)
		{
			string strSql =
				"select "
				+ (topCount == -1 ? "" : "top " + topCount)
				+ " "
				+ colNames
				+ " from "
				+ currTableName
				+ " where 1=1 "
				+ andWhere;
			return DbHelper.ExecuteReader(strSql);
		}

        /// <summary>
        /// andWhere is appended directly after the sys_model_id test, so it should begin with "
        /// and" or an order by clause.
        /// </summary>
        public DataTable GetList(int sysModelId, string andWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from  [" + currTableName + "] where sys_model_id= " + sysModelId);
            strSql.Append(andWhere);
            return DbHelper.GetDataTable(strSql.ToString());
        }

        public DataTable GetList(int sysModelId, int topCount, string andWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // A topCount of 0 or less omits top and returns every matching row. For example, 10
            // gives "select top 10 * from [...]".
            strSql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " * from  [" + currTableName + "] where sys_model_id= " + sysModelId);
            strSql.Append(andWhere);
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// isReverse chooses Sql.GetRePagingString over Sql.GetPagingString. Both builders receive
        /// the bracketed table name, id as the key column, and the sys_model_id condition with
        /// andWhere appended.
        /// </summary>
        public DataTable GetList(int sysModelId, int pageSize, int currPage, string andWhere, bool isReverse)
        {
            string strSql = "";
            if (isReverse)
            {
                strSql = Sql.GetRePagingString(pageSize, currPage, "[" + currTableName + "]", "id", " and sys_model_id=" + sysModelId + andWhere);
            }
            else
            {
                strSql = Sql.GetPagingString(pageSize, currPage, "[" + currTableName + "]", "id", " and sys_model_id=" + sysModelId + andWhere);
            }
            return DbHelper.GetDataTable(strSql);
        }

        public DataTable GetIdList(int sysModelId, string andWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select [id] from [" + currTableName + "] where sys_model_id= " + sysModelId);
            strSql.Append(andWhere);
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// Passes the unbracketed table name, a column list and the join description to the reverse
        /// paging builder, always keyed on id.
        /// </summary>
        public DataTable GetList(int sysModelId, int pageSize, int currPage, string columns, string andWhere, LeftJoinInfo joininfo)
        {
            string strSql = Sql.GetRePagingString(
                pageSize, currPage, currTableName, "id", columns,
                " and sys_model_id=" + sysModelId + andWhere, joininfo
            );
            return DbHelper.GetDataTable(strSql);
        }

        /// <summary>
        /// Returns -1 when GetSingle yields null; otherwise it parses the count from the text of
        /// the result.
        /// </summary>
        public int GetCount(int sysModelId, string andWhere)
        {
            string sql = "select count(1) from [" + currTableName + "] where sys_model_id= " + sysModelId + andWhere;
            object num = DbHelper.GetSingle(sql);
            return (num == null) ? -1 : int.Parse(num.ToString());
        }

        /// <summary>
        /// This reads the tip column rather than counting rows. The result is whatever tip value
        /// GetSingle returns for the matching rows, or -1 when that is null.
        /// </summary>
        public int GetTipCount(int sysModelId, string andWhere)
        {
            string sql = "select tip from [" + currTableName + "] where sys_model_id= " + sysModelId + andWhere;
            object num = DbHelper.GetSingle(sql);
            return (num == null) ? -1 : int.Parse(num.ToString());
        }
    }
}
