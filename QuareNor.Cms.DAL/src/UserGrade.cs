/*
 * Maintains the user grade table together with an in-memory dictionary that maps grade numbers, as
 * text, to grade names. The static constructor fills the dictionary from every row the first time
 * the class is used. Add, Update and Delete adjust the dictionary under a lock, but only after
 * their SQL affects a row. GetGradeName then answers from memory without querying. Changes that
 * other processes make to the table are not seen by this dictionary.
 */
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using QuareNor.Safe;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Database;
using QuareNor.Database.Common.Simple;

namespace QuareNor.Cms.DAL
{
	public class UserGrade
	{
		public static readonly string currTableName = WebConfig.TablePrefix + "user_grade";
		/// <summary>
		/// Keyed by grade.ToString(). If two rows share a grade value, the static constructor's Add
		/// throws.
		/// </summary>
		private static Dictionary<string, string> grades;

		static UserGrade()
		{
			grades = new Dictionary<string, string>();
			// A topCount of -1 means no top clause, so every grade row is loaded.
			IDataReader reader = GetReader(-1, "*", "");
			if (reader != null)
			{
				while (reader.Read())
				{
					grades.Add(reader["grade"].ToString(), reader["grade_name"].ToString());
				}
				reader.Close();
			}
		}

		public UserGradeInfo GetUserGradeInfo(int id)
		{
			UserGradeInfo model = null;
			IDataReader reader = GetReader(1, "*", " and id=" + id);
			if (reader != null)
			{
				if (reader.Read())
				{
					model = new UserGradeInfo();
					model.id = int.Parse(reader["id"].ToString());
					model.grade = int.Parse(reader["grade"].ToString());
					model.grade_name = reader["grade_name"].ToString();
				}
				reader.Close();
			}
			return model;
		}

		public bool Add(UserGradeInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("insert into " + currTableName);
			strSql.Append(" values (");
			strSql.Append(model.grade.ToString() + ",");
			strSql.Append("'" + StringHelper.SqlFilter(model.grade_name) + "'");
			strSql.Append(")");
			if (DbHelper.ExecuteSql(strSql.ToString()) > 0)
			{
				// The cache stores the filtered name, matching what was written to the table. If a
				// key already exists, it is left as it is.
				lock (grades)
				if (!grades.ContainsKey(model.grade.ToString()))
				{
					grades.Add(model.grade.ToString(), StringHelper.SqlFilter(model.grade_name));
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// The SQL matches on model.id, but the cache entry is looked up by model.grade. The caller
		/// must therefore pass the grade that belongs to that id for the cache to follow. The grade
		/// number itself is never changed.
		/// </summary>
		public bool Update(UserGradeInfo model)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("update " + currTableName);
			strSql.Append(" set grade_name='" + StringHelper.SqlFilter(model.grade_name) + "'");
			strSql.Append(" where id=" + model.id);
			if (DbHelper.ExecuteSql(strSql.ToString()) > 0)
			{
				lock (grades)
				if (grades.ContainsKey(model.grade.ToString()))
				{
					grades[model.grade.ToString()] = StringHelper.SqlFilter(model.grade_name);
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool Delete(int id)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("delete from " + currTableName);
			strSql.Append(" where id= " + id);
			// The row is loaded before the delete so its grade key is still known. If the id is
			// unknown, no cache entry is removed.
			UserGradeInfo model = GetUserGradeInfo(id);
			string key = model != null ? model.grade.ToString() : "";
			if (DbHelper.ExecuteSql(strSql.ToString()) > 0)
			{
				lock (grades)
				if (grades.ContainsKey(key))
				{
					grades.Remove(key);
				}
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// TryGetValue sets name to null on a miss, so an unknown grade returns null rather than
		/// the empty starting value.
		/// </summary>
		public string GetGradeName(string dicGrade)
		{
			string name = "";
			lock (grades)
			grades.TryGetValue(dicGrade, out name);
			return name;
		}

		/// <summary>
		/// It is static so that the static constructor can call it before any instance exists.
		/// </summary>
		public static IDataReader GetReader(int topCount, string colNames, string andWhere)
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


		public DataTable GetList()
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select id,grade,grade_name from " + currTableName);
			return DbHelper.GetDataTable(strSql.ToString());
		}

		/// <summary>
		/// Returns a table holding the row with this id, or no rows if none exists.
		/// </summary>
		public DataTable GetList(int id)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select id,grade,grade_name from " + currTableName);
			strSql.Append(" where id=" + id);
			return DbHelper.GetDataTable(strSql.ToString());
		}
	}
}
