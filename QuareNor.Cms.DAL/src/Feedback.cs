/*
 * Stores and fetches feedback rows, which carry a reply field beside the visitor's content. SQL
 * strings are built by concatenation and run through DbHelper, with text fields quoted after
 * StringHelper.SqlFilter. The add time is taken from the database clock. Single rows are loaded
 * through the private GetReader. The list, paging and count queries filter on sys_model_id and
 * then append the caller's andWhere text directly.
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
	public class Feedback
	{
		/// <summary>
		/// This field is public and not readonly, so any caller can reassign it and send every
		/// later query of this class to another table.
		/// </summary>
		public static string currTableName = WebConfig.TablePrefix + "feedback";

        /// <summary>
        /// Returns null when no row has this id. A NULL in id, sys_model_id or addtime makes the
        /// matching Parse call throw.
        /// </summary>
        public FeedbackInfo GetFeedbackInfo(int id)
        {
            FeedbackInfo model = null;
            IDataReader reader = GetReader(1, "*", " and id=" + id);
            if (reader != null)
            {
                if (reader.Read())
                {
                    model = new FeedbackInfo();
                    model.id = int.Parse(reader["id"].ToString().ToString());
                    model.sys_model_id = int.Parse(reader["sys_model_id"].ToString());
                    model.username = reader["username"].ToString();
                    model.ip = reader["ip"].ToString();
                    model.locked = (reader["locked"].ToString() == "1") ? true : false;
                    model.title = reader["title"].ToString();
                    model.content = reader["content"].ToString();
                    model.reply = reader["reply"].ToString();
                    model.addtime = DateTime.Parse(reader["addtime"].ToString());
                    model.contacts = reader["contacts"].ToString();
                }
                reader.Close();
            }
            return model;
        }

        public bool Add(FeedbackInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + currTableName + "(");
            // The id column is not listed, so the table supplies it on insert.
            strSql.Append("sys_model_id,[username],ip,locked,title,content,reply,addtime,contacts");
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append(model.sys_model_id.ToString() + ",");
            strSql.Append("'" + StringHelper.SqlFilter(model.username) + "',");
            strSql.Append("'" + StringHelper.SqlFilter(model.ip) + "',");
            strSql.Append((model.locked ? "1" : "0") + ",");
            strSql.Append("'" + StringHelper.SqlFilter(model.title) + "',");
            strSql.Append("'" + StringHelper.SqlFilter(model.content) + "',");
            strSql.Append("'" + StringHelper.SqlFilter(model.reply) + "',");
            // The time comes from Now() on Access or getdate() elsewhere, so model.addtime is
            // ignored.
            strSql.Append((WebConfig.IsAccess) ? "Now()," : "getdate(),");
            strSql.Append("'" + StringHelper.SqlFilter(model.contacts) + "'");
            strSql.Append(")");
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        /// <summary>
        /// Changes only content and reply for the row with model.id. Title, contacts, locked and
        /// addtime keep their stored values.
        /// </summary>
        public bool Update(FeedbackInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("content='" + StringHelper.SqlFilter(model.content) + "',");
            strSql.Append("reply='" + StringHelper.SqlFilter(model.reply) + "'");
            strSql.Append(" where id=" + model.id.ToString());
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        /// <summary>
        /// Sets the locked flag to 1 or 0. Returns false when no row has this id.
        /// </summary>
        public bool UpdateLocked(int id,bool locked)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("locked=" + (locked?"1":"0"));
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
		/// A topCount of -1 drops the top clause. andWhere must be empty or start with " and". The
		/// returned reader stays open until the caller closes it.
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

		public DataTable GetList(int sysModelId, string andWhere)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select * from  [" + currTableName + "] where sys_model_id= " + sysModelId);
			strSql.Append(andWhere);
			return DbHelper.GetDataTable(strSql.ToString());
		}

		/// <summary>
		/// Always uses the reverse paging builder with id as the key. The sys_model_id condition is
		/// placed before the caller's fragment.
		/// </summary>
		public DataTable GetList(int sysModelId, int pageSize, int currPage, string andWhere)
		{
			string strSql = Sql.GetRePagingString(pageSize, currPage, "[" + currTableName +"]", "id", " and sys_model_id= " + sysModelId + andWhere);
			return DbHelper.GetDataTable(strSql);
		}

		/// <summary>
		/// Like the overload above, but it passes the unbracketed table name, a column list and a
		/// join description to the builder.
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
		/// The direct cast needs GetSingle to return a boxed Int32. A null result or any other
		/// numeric type raises an exception instead of giving a count.
		/// </summary>
		public int GetCount(int sysModelId, string andWhere)
		{
			string sql = "select count(1) from [" + currTableName + "] where sys_model_id=" + sysModelId + andWhere;
			return (int)DbHelper.GetSingle(sql);
		}

	}
}
