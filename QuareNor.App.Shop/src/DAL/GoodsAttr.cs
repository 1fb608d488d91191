/*
 * Reads and writes goods-attribute rows in the prefixed s_goods_attr table by building SQL text
 * and running it through DbHelper. Numeric fields go straight into the statement, while text
 * fields are passed through StringHelper.SqlFilter and wrapped in single quotes. The query methods
 * append the caller's andWhere fragment as given after a fixed condition, so that fragment must
 * start with a space and and. Single-row loading goes through GetReader and fills a GoodsAttrInfo
 * by parsing each column's text form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Database.Common.Simple;
 
using QuareNor.App.Shop.Model;
using QuareNor.Database;
using QuareNor.Database.Common;
using QuareNor.Safe;
using System.Data.Common;

namespace QuareNor.App.Shop.DAL
{
	/// <summary>
	/// 数据访问类
	/// </summary>
	public class GoodsAttr 
	{
        /// <summary>
        /// Built once from WebConfig.TablePrefix when the class is first used, and every statement
        /// here targets this table.
        /// </summary>
        internal static string currTableName = WebConfig.TablePrefix + "s_goods_attr";

        public bool Add(GoodsAttrInfo model)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("insert into " + currTableName + " (");
            strSql.Append("sys_model_id,goods_id,attr_name,attr_value,attr_price)");
            strSql.Append(" values (");

            strSql.Append(" " + model.sys_model_id + ",");
            strSql.Append(" " + model.goods_id + ",");
            strSql.Append("'" + StringHelper.SqlFilter(model.attr_name) + "',");
            strSql.Append("'" + StringHelper.SqlFilter(model.attr_value) + "',");
            strSql.Append(" " + model.attr_price);
            strSql.Append(")");

            // Returns true when at least one row was inserted. The new id is not read back, so
            // model.id stays unchanged.
            return DbHelper.ExecuteSql(strSql.ToString()) > 0;
        }


        public bool Update(GoodsAttrInfo model)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("goods_id=" + model.goods_id + ",");
            strSql.Append("attr_name='" + StringHelper.SqlFilter(model.attr_name) + "',");
            strSql.Append("attr_value='" + StringHelper.SqlFilter(model.attr_value) + "',");
            strSql.Append("attr_price=" + model.attr_price);
            // sys_model_id is not in the SET list, so an update never moves a row to another
            // model, and the row is chosen by model.id alone.
            strSql.Append(" where id=" + model.id + "");

            return DbHelper.ExecuteSql(strSql.ToString()) > 0;
        }

        public bool Delete(int id)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("delete from [" + currTableName + "] ");
            strSql.Append(" where id=" + id + "");

            return DbHelper.ExecuteSql(strSql.ToString()) > 0;
        }

        private static IDataReader GetReader(int topCount, string colNames, string andWhere)
        {
            // A topCount of -1 drops the top clause. For example, GetReader(1, "*", " and id=5")
            // yields select top 1 * from the table where 1=1 and id=5, and the 1=1 lets andWhere
            // always start with and.
            string sqlConstr = "select " + (topCount == -1 ? "" : "top " + topCount) + " " + colNames + " from " + currTableName+ " where 1=1 " + andWhere;
            return DbHelper.ExecuteReader(sqlConstr);
        }

        public static DataTable GetList(int sysModelId, string andWhere)
        {
            return DbHelper.GetDataTable(string.Format("select * from [" + currTableName + "] where sys_model_id={0} {1}", sysModelId, andWhere));
        }

        public DataTable GetList(int sysModelId, int topCount, int currPageCount, string andWhere, LeftJoinInfo joininfo)
        {
            string sqlConstr = Sql.GetRePagingString(topCount, currPageCount, currTableName, "id", "*", " and sys_model_id=" + sysModelId +  andWhere, joininfo);
            return DbHelper.GetDataTable(sqlConstr);
        }

        public int GetCount(int sysModelId, string andWhere)
        {
            // No space is added before andWhere, so the fragment must bring its own leading space,
            // as in " and goods_id=3".
            string sqlConstr = "select count(1) from [" + currTableName + "] where sys_model_id=" + sysModelId + andWhere;
            Object obj = DbHelper.GetSingle(sqlConstr);
            // A null scalar is reported as 0.
            return obj == null ? 0 : int.Parse(obj.ToString());
        }

        public GoodsAttrInfo GetGoodsAttrInfo(int id)
        {
            GoodsAttrInfo model = null;
            // Returns null when no row has this id. Values are parsed from their string form, so
            // id, sys_model_id, goods_id and attr_price must hold numeric text.
            IDataReader dr = GetReader(1, "*", " and id=" + id + "");
            if (dr != null)
            {
                if (dr.Read())
                {
                    model = new GoodsAttrInfo();
                    model.id = int.Parse(dr["id"].ToString());
                    model.sys_model_id = int.Parse(dr["sys_model_id"].ToString());
                    model.goods_id = int.Parse(dr["goods_id"].ToString());
                    model.attr_name = dr["attr_name"].ToString();
                    model.attr_value = dr["attr_value"].ToString();
                    model.attr_price = double.Parse(dr["attr_price"].ToString());
                }
                dr.Close();
            }
            return model;
        }
    }
}
