/*
 * Reads and writes rows of the shp_order_goods table, where each row is one goods line of an
 * order, by building SQL text and passing it to DbHelper. Add sends its values as named
 * parameters. The other queries append a condition fragment from the caller after a fixed "where
 * 1=1", so that fragment must start with "and" or be an order-by clause. GetGList, the static
 * GetList and GetMGList also reach the article table of the shop's configured model
 * (ShopConfig.GetShopInfo().sys_model_id) through goods_id, to pull in titles, images and counts.
 * The id and order-number lookups go through GetReader and then a private mapper that reads one
 * row and closes the reader.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using QuareNor.Common;
using QuareNor.Cms.Model;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
/*
支付状态 标记定义
0.未付款
1.已付款
2.已发货
3.已完成
4.退款中
5.已放弃
*/
namespace QuareNor.App.Shop.DAL
{
    public class OrderGoods
    {
        /// <summary>
        /// Spliced unquoted into most statements, and inside [ ] in Delete, DeleteByUserId and
        /// GetCount.
        /// </summary>
        internal static string currTableName = "shp_order_goods";

        #region 基础方法

        /// <summary>
        /// 增加
        /// </summary>
        public Boolean Add(QuareNor.App.Shop.Model.OrderGoodsInfo model)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("insert into ");
            sql.Append(currTableName);
            // The column list and the values list must stay in the same order. The bracketed names
            // money and state are passed as quoted identifiers.
            sql.Append("(order_no,user_id,goods_id,goods_attr_json,goods_attr_info,quantity,price,price_market,price_attr,[money],money_saveon,integral,[state],create_time)");
            sql.Append(" values (");
            sql.Append("@order_no,@user_id,@goods_id,@goods_attr_json,@goods_attr_info,@quantity,@price,@price_market,@price_attr,@money,@money_saveon,@integral,@state,@create_time)");
            DbParameter[] parameters = {
                Database.Common.Simple.ParamHelper.MakeParam("@order_no",model.order_no),
                Database.Common.Simple.ParamHelper.MakeParam("@user_id",model.user_id),
                Database.Common.Simple.ParamHelper.MakeParam("@goods_id",model.goods_id),
                Database.Common.Simple.ParamHelper.MakeParam("@goods_attr_json",model.goods_attr_json),
                Database.Common.Simple.ParamHelper.MakeParam("@goods_attr_info",model.goods_attr_info),
				Database.Common.Simple.ParamHelper.MakeParam("@quantity",model.quantity),
				Database.Common.Simple.ParamHelper.MakeParam("@price",model.price),
                Database.Common.Simple.ParamHelper.MakeParam("@price_market",model.price_market),
                Database.Common.Simple.ParamHelper.MakeParam("@price_attr",model.price_attr),
                Database.Common.Simple.ParamHelper.MakeParam("@money",model.money),
				Database.Common.Simple.ParamHelper.MakeParam("@money_saveon",model.money_saveon),
				Database.Common.Simple.ParamHelper.MakeParam("@integral",model.integral),
				Database.Common.Simple.ParamHelper.MakeParam("@state",model.state),
				Database.Common.Simple.ParamHelper.MakeParam("@create_time",model.create_time.ToString())
			};
            // Success means ExecuteSql returned a count above zero.
            return (DbHelper.ExecuteSql(sql.ToString(), parameters) > 0);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public Boolean Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [" + currTableName + "] ");
            // id is an int, so only a number is spliced in. The method returns false when no row
            // has that id.
            strSql.Append(" where id=" + id);
            return DbHelper.ExecuteSql(strSql.ToString()) > 0;
        }


        public Boolean DeleteByUserId(int userId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [" + currTableName + "] ");
            // Removes every goods line belonging to the user, across all of that user's orders.
            strSql.Append(" where user_id=" + userId);
            return DbHelper.ExecuteSql(strSql.ToString()) > 0;
        }
        /// <summary>
        /// A topCount of 0 or less drops TOP and returns all matching rows. For example, (1, "*", "
        /// and id=5") gives "select top 1 * from shp_order_goods  where 1=1  and id=5". The caller
        /// owns the open reader and must close it; the private GetOrderGoodsInfo does this.
        /// </summary>
        public static IDataReader GetReader(int topCount, string colNames, string andWhereOrderBy)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("select " + (topCount > 0 ? "top " + topCount : "") + " " + colNames + " from " + currTableName + "  where 1=1 " + andWhereOrderBy);
            return DbHelper.ExecuteReader(sql.ToString());
        }

        public DataTable GetGList(string andWhere)
        {
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("select a.*,b.images,b.title,b.subtitle,b.ext_goods_integral,b.ext_goods_count,b.ext_price from ");
            sqlStr.Append(currTableName + " as a left join " + Cms.BLL.Article.GetTableName(ShopConfig.GetShopInfo().sys_model_id) + " as b ");
            sqlStr.Append("on a.goods_id=b.id ");
            // Adds the alias to conditions, so " and order_no='x'" becomes " and a.order_no='x'".
            // Only text matching " and " with a space on both sides is rewritten, so a fragment
            // that starts with "and" and no leading space keeps its first column unprefixed.
            sqlStr.Append(" where 1=1 " + andWhere.Replace(" and " , " and a."));
            return DbHelper.GetDataTable(sqlStr.ToString());
        }

        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string strSql, string orderBy)
        {
            // strSql is handed whole to SqlHelper.GetPagingString; recordCount is passed through
            // unchanged.
            return QuareNor.Database.Common.Simple.DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql, orderBy));
        }
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + colNames + " from " + currTableName);
            // An empty andWhere adds no where clause at all.
            if (andWhere != "")
            {
                strSql.Append(" where 1=1 " + andWhere);
            }
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy));
        }
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy, string joinAsTableName, string joinColNames, string joinOn)
        {
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("select " + colNames + " from " + currTableName);
            if (andWhere != "")
            {
                sqlStr.Append(" where 1=1 " + andWhere);
            }
            string sqlString = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, sqlStr.ToString(), orderBy);
            // The paged query goes to SqlHelper.Join with the join alias and columns. The join
            // condition has GetJoinOrderBy's result for the same orderBy appended.
            return DbHelper.GetDataTable(SqlHelper.Join(sqlString, joinAsTableName, joinColNames, joinOn + SqlHelper.GetJoinOrderBy(orderBy, joinAsTableName)));
        }

        public int GetCount(string andWhereOrderBy)
        {
            string strSql = "select count(1) from [" + currTableName + "] where 1=1 " + andWhereOrderBy;

            // A null scalar becomes 0; any other result is parsed from its string form.
            object obj = DbHelper.GetSingle(strSql);
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }
        #endregion  基础方法
        public static DataTable GetList(string colNames, string andWhere)
        {
            StringBuilder sqlStr = new StringBuilder();
            // Prefixes each column with the alias, so "id,quantity" becomes "a.id,a.quantity" and
            // "*" becomes "a.*". Compared with GetGList, this joins fewer article columns.
            sqlStr.Append("select a." + colNames.Replace(",", ",a.") + ",b.images,b.title,b.subtitle,b.ext_goods_count from ");
            sqlStr.Append(currTableName + " as a left join " + Cms.BLL.Article.GetTableName(ShopConfig.GetShopInfo().sys_model_id) + " as b ");
            sqlStr.Append("on a.goods_id=b.id ");
            sqlStr.Append(" where 1=1 " + andWhere.Replace(" and ", " and a."));
            return QuareNor.Database.Common.Simple.DbHelper.GetDataTable(sqlStr.ToString());
        }


        public static DataTable GetMGList(string andWhereOrderBy)
        {
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("select [id],[images],[title],[subtitle],[ext_goods_count],[ext_price],[hits] from " + Cms.BLL.Article.GetTableName(ShopConfig.GetShopInfo().sys_model_id));
            // Returns article rows rather than order lines. Each goods item whose id appears in
            // any matching order line is listed once, because of distinct and the IN test.
            sqlStr.Append(" where [id] in (select distinct(goods_id) from " + currTableName + " where 1=1 " + andWhereOrderBy + ")");
            return QuareNor.Database.Common.Simple.DbHelper.GetDataTable(sqlStr.ToString());
        }

		#region 内部方法
        /// <summary>
        /// Maps only the first row. A DBNull value reads as "" and leaves that numeric or date
        /// field at its default. Returns null when the reader is null or has no row. Numbers and
        /// dates are parsed with the current culture.
        /// </summary>
        private static QuareNor.App.Shop.Model.OrderGoodsInfo GetOrderGoodsInfo(IDataReader dr)
		{
            QuareNor.App.Shop.Model.OrderGoodsInfo model = new QuareNor.App.Shop.Model.OrderGoodsInfo();
            bool flag = false;
            if (dr != null)
            {
                if (dr.Read())
                {
				if(dr["id"].ToString()!="")
				{
					model.id=int.Parse(dr["id"].ToString());
				}
				model.order_no=dr["order_no"].ToString();
				if(dr["user_id"].ToString()!="")
				{
					model.user_id=int.Parse(dr["user_id"].ToString());
				}
				if(dr["goods_id"].ToString()!="")
				{
					model.goods_id=int.Parse(dr["goods_id"].ToString());
				}
				model.goods_attr_json=dr["goods_attr_json"].ToString();
				model.goods_attr_info=dr["goods_attr_info"].ToString();
				if(dr["quantity"].ToString()!="")
				{
					model.quantity=int.Parse(dr["quantity"].ToString());
				}
				if(dr["price"].ToString()!="")
				{
					model.price=double.Parse(dr["price"].ToString());
				}
                if (dr["price_market"].ToString() != "")
                {
                    model.price_market = double.Parse(dr["price_market"].ToString());
                }
                if (dr["price_attr"].ToString() != "")
                {
                    model.price_attr = double.Parse(dr["price_attr"].ToString());
                }
                if (dr["money"].ToString() != "")
                {
                    model.money = double.Parse(dr["money"].ToString());
                }
                if (dr["money_saveon"].ToString() != "")
                {
                    model.money_saveon = double.Parse(dr["money_saveon"].ToString());
                }
				if(dr["integral"].ToString()!="")
				{
					model.integral=int.Parse(dr["integral"].ToString());
				}
				if(dr["state"].ToString()!="")
				{
					model.state=int.Parse(dr["state"].ToString());
				}
				if(dr["create_time"].ToString()!="")
				{
					model.create_time=DateTime.Parse(dr["create_time"].ToString());
				}
                  // Set only after a row was read, so a query with no rows yields null and not an
                  // empty model.
                  flag = true;
                }
                // Closed whether or not a row was read, which releases the reader GetReader
                // opened.
                dr.Close();
            }
            return flag ? model : null;
		}
        public static QuareNor.App.Shop.Model.OrderGoodsInfo GetOrderGoodsInfo(int id)
		{
            // Fetches at most one row by primary key.
            IDataReader dr = GetReader(1, "*", " and id=" + id);
            return GetOrderGoodsInfo(dr);
		}
        
        public static QuareNor.App.Shop.Model.OrderGoodsInfo GetOrderGoodsInfo(string no)
        {
            // TOP 1 with no order by, so when the order has several goods lines this returns any
            // one of them.
            IDataReader dr = GetReader(1, "*", " and order_no=" + SqlHelper.FieldFilter(no));
            return GetOrderGoodsInfo(dr);
        }
		#endregion  内部方法
    }
}
