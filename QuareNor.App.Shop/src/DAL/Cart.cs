/*
 * Reads and writes the shp_cart table of cart lines. Add and Update pass their values as
 * DbParameters. The delete, count, sum and lookup methods build SQL text by placing caller
 * fragments, each starting with " and ", after "where 1=1". Single-record lookups go through
 * GetReader and hand the open reader to the private GetCartItemInfo(IDataReader), which maps at
 * most one row and then closes the reader. GetList and GetMGList join or filter against the
 * article table whose name comes from the shop's sys_model_id.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
namespace QuareNor.App.Shop.DAL{
	/// <summary>
	/// 数据访问类:Cart
	/// </summary>
	public class Cart
	{	internal static string currTableName="shp_cart";

		#region  BasicMethod
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(QuareNor.App.Shop.Model.CartItemInfo model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into ");
			strSql.Append(currTableName);
			// The value list on the next lines must keep the same order as this column list.
			strSql.Append("(user_id,goods_id,goods_attr_json,goods_attr_info,quantity,price,price_market,price_attr,[money],money_saveon,integral,[state],create_time)");
			strSql.Append(" values (");
			strSql.Append("@user_id,@goods_id,@goods_attr_json,@goods_attr_info,@quantity,@price,@price_market,@price_attr,@money,@money_saveon,@integral,@state,@create_time)");
			// The array follows the order of the placeholders in the statement text. create_time
			// is sent as the text of DateTime.ToString.
			DbParameter[] parameters=
			{
				ParamHelper.MakeParam("@user_id",model.user_id), 
				ParamHelper.MakeParam("@goods_id",model.goods_id), 
				ParamHelper.MakeParam("@goods_attr_json",model.goods_attr_json),
				ParamHelper.MakeParam("@goods_attr_info",model.goods_attr_info),
				ParamHelper.MakeParam("@quantity",model.quantity), 
				ParamHelper.MakeParam("@price",model.price), 
				ParamHelper.MakeParam("@price_market",model.price_market), 
				ParamHelper.MakeParam("@price_attr",model.price_attr), 
				ParamHelper.MakeParam("@money",model.money), 
				ParamHelper.MakeParam("@money_saveon",model.money_saveon), 
				ParamHelper.MakeParam("@integral",model.integral),  
				ParamHelper.MakeParam("@state",model.state),  
				ParamHelper.MakeParam("@create_time",model.create_time.ToString())};
				
			// Returns true only when the insert affected at least one row.
			return (DbHelper.ExecuteSql(strSql.ToString(),parameters)>0?true:false);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(QuareNor.App.Shop.Model.CartItemInfo model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update ");
			strSql.Append(currTableName);
			strSql.Append(" set ");
			strSql.Append("user_id=@user_id,");
			strSql.Append("goods_id=@goods_id,");
			strSql.Append("goods_attr_json=@goods_attr_json,");
			strSql.Append("goods_attr_info=@goods_attr_info,");
			strSql.Append("quantity=@quantity,");
			strSql.Append("price=@price,");
			strSql.Append("price_market=@price_market,");
			strSql.Append("price_attr=@price_attr,");
			strSql.Append("[money]=@money,");
			strSql.Append("money_saveon=@money_saveon,");
			strSql.Append("integral=@integral,");
			strSql.Append("[state]=@state,");
			strSql.Append("create_time=@create_time");
			// Every column except id is overwritten, so the caller must pass a fully loaded model,
			// such as one from GetCartItemInfo.
			strSql.Append(" where [id]=@id ");
			DbParameter[] parameters=
			{
				ParamHelper.MakeParam("@user_id",model.user_id),
				ParamHelper.MakeParam("@goods_id",model.goods_id),
				ParamHelper.MakeParam("@goods_attr_json",model.goods_attr_json),
				ParamHelper.MakeParam("@goods_attr_info",model.goods_attr_info),
				ParamHelper.MakeParam("@quantity",model.quantity),
				ParamHelper.MakeParam("@price",model.price), 
				ParamHelper.MakeParam("@price_market",model.price_market), 
				ParamHelper.MakeParam("@price_attr",model.price_attr), 
				ParamHelper.MakeParam("@money",model.money), 
				ParamHelper.MakeParam("@money_saveon",model.money_saveon), 
				ParamHelper.MakeParam("@integral",model.integral),  
				ParamHelper.MakeParam("@state",model.state), 
				ParamHelper.MakeParam("@create_time",model.create_time.ToString()),
				ParamHelper.MakeParam("@id",model.id)};
			return (DbHelper.ExecuteSql(strSql.ToString(),parameters)>0?true:false);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int id)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [" + currTableName + "] ");
			strSql.Append(" where id=" + id.ToString());
			// Returns false when no row has that id.
			return DbHelper.ExecuteSql(strSql.ToString())>0;
		}

		/// <summary>
		/// 根据用户ID删除记录
		/// </summary>
		public bool DeleteByUserId(int userId)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [" + currTableName + "] ");
			strSql.Append(" where user_id=" + userId.ToString());
			// Removes every cart line of the user at once, and returns false when the user had
			// none.
			return DbHelper.ExecuteSql(strSql.ToString())>0;
		}
		//清除过期的购物车记录
		public bool DeleteByDays(int days)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [" + currTableName + "] where ");
			// datediff counts day boundaries, and the test is an equality. With days set to 7, a
			// line created seven calendar days ago is deleted, while one created eight days ago is
			// not. SiteConfig.IsAccess picks the Access or the SQL Server form of the function.
			strSql.Append(SiteConfig.IsAccess ? " datediff('d',create_time,Now())=" : " datediff(day,create_time,getdate())=");
			strSql.Append(days.ToString());
			return DbHelper.ExecuteSql(strSql.ToString())>0;
		}
		/// <summary>
		/// 得到一个对象，推荐
		/// </summary>
		public static IDataReader GetReader(int topCount,string colNames,string andWhereOrderBy)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			// A positive topCount adds a top clause. For example, GetReader(1, "*", " and id=5")
			// builds select top 1 * from shp_cart where 1=1 and id=5.
			strSql.Append(topCount>0?"top "+topCount:"");
			strSql.Append(" "+colNames+" from ");
			strSql.Append(currTableName);
			// "where 1=1" lets the caller's text start with " and ", and an order by may follow
			// the conditions in the same string.
			strSql.Append("  where 1=1 "+andWhereOrderBy);
			// The reader is returned open. The caller must close it, as
			// GetCartItemInfo(IDataReader) does.
			return DbHelper.ExecuteReader(strSql.ToString());
		}

		/// <summary>
		/// 获得数据列表，推荐
		/// </summary>
		public static DataTable GetList(string andWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select a.*,b.images,b.title,b.ext_goods_integral,b.ext_goods_count from ");
			// The goods table is the article table of the shop's configured model, aliased b. It
			// is left joined, so cart lines without a matching article still appear.
			strSql.Append(currTableName + " as a left join " + Article.GetTableName(ShopConfig.GetShopInfo().sys_model_id) + " as b ");
			strSql.Append("on a.goods_id=b.id ");
			// Every " and " in the filter is rewritten to qualify the next column with the cart
			// alias, so " and user_id=5" becomes " and a.user_id=5". Each condition must therefore
			// start with " and " followed by an unqualified cart column.
			strSql.Append(" where 1=1 " + andWhere.Replace(" and "," and a."));
			return DbHelper.GetDataTable(strSql.ToString());
		}
		/// <summary>
		/// 获得购物车产品列表
		/// </summary>
		public static DataTable GetMGList(string andWhereOrderBy)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select [id],[images],[title],[subtitle],[ext_goods_count],[ext_price],[hits] from " + Article.GetTableName(ShopConfig.GetShopInfo().sys_model_id) );
			// Rows come from the goods table, not from the cart. The filter applies inside the
			// subquery, so a goods item appears once if any matching cart line refers to it.
			strSql.Append(" where [id] in (select distinct(goods_id) from " + currTableName + " where 1=1 " + andWhereOrderBy + ")");
			return DbHelper.GetDataTable(strSql.ToString());
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataTable GetList(int pageSize, int currPageCount, int recordCount,string colNames,string andWhere,string orderBy,string joinAsTableName,string joinColNames,string joinOn)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select " + colNames + " from " + currTableName);
			// An empty andWhere leaves the query without a where clause.
			if(andWhere!="")
				strSql.Append(" where 1=1 " + andWhere);

			string s = SqlHelper.GetPagingString(pageSize,currPageCount,recordCount,strSql.ToString(),orderBy);
			// The page is first selected from the cart table and then joined with the other table.
			// SqlHelper.GetJoinOrderBy adapts the order by to the join alias.
			return DbHelper.GetDataTable(SqlHelper.Join(s,joinAsTableName,joinColNames,joinOn+SqlHelper.GetJoinOrderBy(orderBy,joinAsTableName)));
		}
		/// <summary>
		/// 获得记录总数
		/// </summary>
		public int GetCount(string andWhere)
		{
			string s = "select count(1) from [" + currTableName + "] where 1=1 " + andWhere;
			object obj = DbHelper.GetSingle(s);
			// No result gives 0.
			return (obj==null)?0:int.Parse(obj.ToString());
		}
		/// <summary>
		/// 获得总和
		/// </summary>
		public double GetTotal(string colName,string andWhere)
		{
			string s = "select sum(" + colName + ") from [" + currTableName + "] where 1=1 " + andWhere;
			object obj = DbHelper.GetSingle(s);
			// A sum over no rows gives DBNull, which is returned as 0. For example, a user with an
			// empty cart has a total of 0.
			return (obj==null||obj==DBNull.Value)?0:double.Parse(obj.ToString());
		}
		#endregion  BasicMethod

		#region  ExtensionMethod
		/// <summary>
		/// 得到一个对象
		/// </summary>
		private QuareNor.App.Shop.Model.CartItemInfo GetCartItemInfo(IDataReader dr)
		{
			QuareNor.App.Shop.Model.CartItemInfo model=new QuareNor.App.Shop.Model.CartItemInfo();
			// result records whether a row was read, so that the method returns null rather than
			// an empty model when there is no row.
			bool result=false;
			if(dr!=null)
			{
				if(dr.Read())
				{
					// Empty text, as from a DBNull column, keeps the model's default instead of
					// being parsed.
					if(dr["id"].ToString()!="")
					{
						model.id=int.Parse(dr["id"].ToString());
					}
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
					if(dr["price_market"].ToString()!="")
					{
						model.price_market=double.Parse(dr["price_market"].ToString());
					}
					if(dr["price_attr"].ToString()!="")
					{
						model.price_attr=double.Parse(dr["price_attr"].ToString());
					}
					if(dr["money"].ToString()!="")
					{
						model.money=double.Parse(dr["money"].ToString());
					}
					if(dr["money_saveon"].ToString()!="")
					{
						model.money_saveon=double.Parse(dr["money_saveon"].ToString());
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
					result=true;
				}
				// The reader is closed whether or not a row was found.
				dr.Close();
			}
			return result?model:null;
		}
		/// <summary>
		/// 得到一个对象
		/// </summary>
		public QuareNor.App.Shop.Model.CartItemInfo GetCartItemInfo(int id)
		{
			// Only the first row with that id is read.
			IDataReader dr=GetReader(1,"*"," and id=" + id.ToString());
			return GetCartItemInfo(dr);
		}
		/// <summary>
		/// 得到一个对象
		/// </summary>
		public QuareNor.App.Shop.Model.CartItemInfo GetCartItemInfo(int channelId,int userId,int goodsId,string attrJson)
		{
			StringBuilder strWhere=new StringBuilder();
			// Only positive ids and a non-empty attrJson become conditions, so (0, 5, 12, "")
			// gives " and user_id=5 and goods_id=12". With all four left out, the first row of the
			// table is returned.
			if(channelId>0)
			{
				 strWhere.Append(" and channel_id=" + channelId);
			}
			if(userId>0)
			{
				 strWhere.Append(" and user_id=" + userId);
			}
			if(goodsId>0)
			{
				 strWhere.Append(" and goods_id=" + goodsId);
			}
			if(attrJson!="")
			{
				// attrJson is a string value, so it goes through SqlHelper.FieldFilter before it
				// joins the text.
				strWhere.Append(" and goods_attr_json=" + SqlHelper.FieldFilter(attrJson));
			}
			IDataReader dr=GetReader(1,"*",strWhere.ToString());
			return GetCartItemInfo(dr);
		}
		#endregion  ExtensionMethod
	}
}
