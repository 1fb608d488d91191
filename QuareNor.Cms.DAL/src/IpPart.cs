/*
 * Keeps a table of IP ranges, with add, update, delete, single-row load, existence test and
 * filtered listing. Each range is stored twice: as the entered start and end text, and as the
 * numeric ip_start and ip_end values. Exists and GetList append the caller's fragment after "where
 * 1=1", so conditions passed in should begin with " and". Here GetReader is public and hands its
 * open reader to the caller.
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
	public class IpPart
	{
		public static readonly string currTableName = WebConfig.TablePrefix + "ip_part";

        /// <summary>
        /// Returns null when no row has this id. The numeric bounds are read back as double.
        /// </summary>
        public IpPartInfo GetIpPartInfo(int id)
        {
            IpPartInfo model = null;
            IDataReader reader = GetReader(1, "*", " and id=" + id);
            if (reader != null)
            {
                if (reader.Read())
                {
                    model = new IpPartInfo();
                    model.id = int.Parse(reader["id"].ToString());
                    model.ip_start_str = reader["ip_start_str"].ToString();
                    model.ip_end_str = reader["ip_end_str"].ToString();
                    model.ip_start = double.Parse(reader["ip_start"].ToString());
                    model.ip_end = double.Parse(reader["ip_end"].ToString());
                    model.addtime = DateTime.Parse(reader["addtime"].ToString());
                }
                reader.Close();
            }
            return model;
        }

        public bool Add(IpPartInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // No column list is given, so the five values below must follow the table's own column
            // order, after any column the table fills by itself.
            strSql.Append("insert into " + currTableName);
            strSql.Append(" values (");
            strSql.Append("'" + StringHelper.SqlFilter(model.ip_start_str) + "',");
            strSql.Append("'" + StringHelper.SqlFilter(model.ip_end_str) + "',");
            // The doubles are turned into text with the current culture, so the numbers in the
            // statement use that culture's number format.
            strSql.Append(" " + model.ip_start + ",");
            strSql.Append(" " + model.ip_end + ",");
            // The add time comes from the model, quoted as text in the current culture's date
            // format, rather than from the database clock.
            strSql.Append("'" + model.addtime + "'");
            strSql.Append(")");
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        /// <summary>
        /// Rewrites both the text and the numeric bounds of the row with model.id; addtime is left
        /// unchanged.
        /// </summary>
        public bool Update(IpPartInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append(" ip_start_str='" + StringHelper.SqlFilter(model.ip_start_str) + "',");
            strSql.Append(" ip_end_str='" + StringHelper.SqlFilter(model.ip_end_str) + "',");
            strSql.Append(" ip_start=" + model.ip_start + ",");
            strSql.Append(" ip_end=" + model.ip_end);
            strSql.Append(" where id=" + model.id);
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        public bool Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from " + currTableName);
            strSql.Append(" where id= " + id);
            return (DbHelper.ExecuteSql(strSql.ToString()) > 0 ? true : false);
        }

        /// <summary>
        /// Because this method is public, any caller that receives the reader must close it.
        /// </summary>
        public IDataReader GetReader(int topCount, string colNames, string andWhere)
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
        /// Returns what DbHelper.Exists reports for the id query. For example, a fragment of " and
        /// ip_start&lt;=N and ip_end&gt;=N" asks whether any stored range covers N.
        /// </summary>
        public bool Exists(string andWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id from " + currTableName);
            strSql.Append(" where 1=1 " + andWhere);
            return DbHelper.Exists(strSql.ToString());
        }

        public DataTable GetList(string andWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + currTableName);
            strSql.Append(" where 1=1 " + andWhere);
            return DbHelper.GetDataTable(strSql.ToString());
        }
    }
}
