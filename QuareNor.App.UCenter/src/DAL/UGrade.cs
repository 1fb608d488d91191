/*
 * Data access for user grades in the ucl_grade table, backed by a static dictionary that maps each
 * grade number, as text, to its grade name. The static constructor fills the dictionary once from
 * every row. Add, Update and Delete write to the database and change the dictionary only when a
 * row was affected, so GetGradeName and GetFormatGradeNames answer from memory. Add and Update
 * accept only grades from 0 to 9 and check the dictionary to keep grades unique. Every instance
 * shares the one dictionary.
 */
using System.Data;
using System.Text;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common.Simple;

namespace QuareNor.App.UCenter.DAL
{
	/// <summary>
	/// 用户等级(UGrade)数据访问类
	/// </summary>
	public class UGrade
	{
		public static readonly string currTableName = "ucl_grade";

		private static Dictionary<string, string> grades = new Dictionary<string, string>();

		#region init
		static UGrade()
		{
			// A topCount of -1 drops the top clause, so all rows are read. Dictionary.Add throws
			// if two rows share a grade, so the stored grades must be distinct.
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
		#endregion

		#region GetModel
		/// <summary>
		/// 获取一条UGradeInfo
		/// </summary>
		public Model.UGradeInfo GetUGradeInfo(int id)
		{
			Model.UGradeInfo model = null;
			// The top 1 with the id filter yields at most one row. The method returns null when
			// the reader is null or no row matches.
			IDataReader dr = GetReader(1, "*", " and id="+id);
			if (dr != null)
			{
				if (dr.Read())
				{
					//实例化类
					model = new Model.UGradeInfo();
					model.id = int.Parse(dr["id"].ToString());
					model.grade = int.Parse(dr["grade"].ToString());
					model.grade_name = dr["grade_name"].ToString();
				}
				dr.Close();
			}
			return model;
		}
		#endregion

		#region Add
		/// <summary>
		/// 添加
		/// </summary>
		public bool Add(Model.UGradeInfo model)
		{
            // Grades outside 0 to 9, or already taken, are refused.
            if (model.grade<0 || model.grade>9 || grades.ContainsKey(model.grade.ToString())) return false;
		    StringBuilder sqlStr=new StringBuilder();
			// The insert names no columns, so the values follow table column order, grade then
			// grade_name, and no id is supplied.
			sqlStr.Append("insert into "+currTableName);
			sqlStr.Append(" values (");
			sqlStr.Append(model.grade+",");
			sqlStr.Append("'"+SqlHelper.StrFilter(model.grade_name)+"'" );
			sqlStr.Append(")");
			if (DbHelper.ExecuteSql(sqlStr.ToString())>0)
			{
				// The cache holds the name after StrFilter, the same text that was written to the
				// table.
				if (!grades.ContainsKey(model.grade.ToString()))
					grades.Add(model.grade.ToString(), SqlHelper.StrFilter(model.grade_name));
				return true;
			}
			else
			{
				return false;
			}
        }
		#endregion

		#region Update
		/// <summary>
		/// 更新
		/// </summary>
		public bool Update(Model.UGradeInfo model)
		{
			Model.UGradeInfo old = GetUGradeInfo(model.id);
			// A changed grade is refused only when it is already cached. Example: old grade 3
			// renamed with grade 3 passes; old 3 moved to 5 fails if 5 is cached.
			if (model.grade<0 || model.grade>9 || (old != null && old.grade != model.grade && grades.ContainsKey(model.grade.ToString()))) return false;
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append("update " + currTableName);
			sqlStr.Append(" set grade=" + model.grade + ",grade_name='" + SqlHelper.StrFilter(model.grade_name) + "'");
			sqlStr.Append(" where id=" + model.id);
			
			if (DbHelper.ExecuteSql(sqlStr.ToString())>0)
			{
				// If the row was not found beforehand, no old key is removed and the new key is
				// simply set.
				if (old != null) grades.Remove(old.grade.ToString());
				// The cache entry moves with the grade: the old key goes, the new one gets the name.
				grades[model.grade.ToString()] = SqlHelper.StrFilter(model.grade_name);
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion

		#region Delete
		/// <summary>
		/// 删除
		/// </summary>
		public bool Delete(int id)
		{
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append("delete from " + currTableName);
			sqlStr.Append(" where id= "+id);

			// The grade is read before the delete, because afterwards the row is gone. An unknown
			// id leaves no cache entry to remove.
			Model.UGradeInfo info = GetUGradeInfo(id);
			string strGrade = info!=null?info.grade.ToString():"";

			if (DbHelper.ExecuteSql(sqlStr.ToString())>0)
			{
				if (grades.ContainsKey(strGrade))
					grades.Remove(strGrade);
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion

		public string GetGradeName(string dicGrade)
		{
			string val = "";
			// TryGetValue sets val to null on a miss, so an uncached grade returns null rather
			// than empty text.
			grades.TryGetValue(dicGrade, out val);
			return val;
		}

		public string GetFormatGradeNames(string strFormat)
		{
			StringBuilder str = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in grades)
			{
				// strFormat receives the grade as {0} and the name as {1}. Entries come in
				// dictionary enumeration order, which is not sorted by grade.
				str.Append(string.Format(strFormat,kv.Key,kv.Value));
			}
            return str.ToString();
		}

		#region GetReader
		/// <summary>
		/// 查询一条记录
		/// </summary>
		public static IDataReader GetReader(int topCount, string colNames, string andWhere)
		{
			string strSql;
			//获取数据
			strSql = "select " + ((topCount == -1) ? "" : ("top " + topCount)) 
				+ " " + colNames
				+ " from " + currTableName 
				+ " where 1=1 " + andWhere;

			return DbHelper.ExecuteReader(strSql);
		}
		#endregion

		#region GetList
		/// <summary>
		/// 获取用户组数据列表
		/// </summary>
		/// <returns>用户组的数据列表</returns>
		public DataTable GetList()
		{
			StringBuilder sqlStr=new StringBuilder();
			sqlStr.Append("select id,grade,grade_name from " + currTableName);
			return DbHelper.GetDataTable(sqlStr.ToString());
		}
		/// <summary>
		/// 获取用户组数据列表
		/// </summary>
		/// <returns>用户组的数据列表</returns>
		public DataTable GetList(int id)
		{
			StringBuilder sqlStr=new StringBuilder();
			sqlStr.Append("select id,grade,grade_name from " + currTableName);
			sqlStr.Append(" where id=" + id);
			return DbHelper.GetDataTable(sqlStr.ToString());
		}
		#endregion
	}
}
