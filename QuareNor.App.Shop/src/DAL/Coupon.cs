/*
 * Data access for coupons in the shp_coupon table. Add, Update and Delete pass values as
 * parameters, while GetReader and the list, count and exists methods build SQL by concatenation,
 * appending caller filters after "where 1=1" as fragments that start with " and ". The two
 * GetCouponInfo overloads differ only in the filter, by numeric id or by coupon number. Each reads
 * the first row of a one-row reader into a CouponInfo, closes the reader and returns null when
 * nothing matched.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Custom;
namespace QuareNor.App.Shop.DAL{
	/// <summary>
	/// 数据访问类:Coupon
	/// </summary>
	public class Coupon
	{
		internal static string currTableName="shp_coupon";
		public Coupon()
		{}
		#region  BasicMethod
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(QuareNor.App.Shop.Model.CouponInfo model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into ");
			strSql.Append(currTableName);
			// Square brackets mark no, money and state as plain column names.
			strSql.Append("([no],user_id,[money],[state],start_time,end_time,create_time,consume_datestring)");
			strSql.Append(" values (");
			strSql.Append("@no,@user_id,@money,@state,@start_time,@end_time,@create_time,@consume_datestring)");
			DbParameter[] parameters=
			{
				ParamHelper.MakeParam("@no",model.no),
				ParamHelper.MakeParam("@user_id",model.user_id),
				ParamHelper.MakeParam("@money",model.money),
				ParamHelper.MakeParam("@state",model.state),
				ParamHelper.MakeParam("@start_time",model.start_time.ToString()),
				ParamHelper.MakeParam("@end_time",model.end_time.ToString()),
				ParamHelper.MakeParam("@create_time",model.create_time.ToString()),
				ParamHelper.MakeParam("@consume_datestring",model.consume_datestring)};

			return (DbHelper.ExecuteSql(strSql.ToString(),parameters)>0?true:false);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(QuareNor.App.Shop.Model.CouponInfo model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update ");
			strSql.Append(currTableName);
			strSql.Append(" set ");
			// The coupon number is not in the set list, so Update never changes no; every other
			// column is overwritten from the model.
			strSql.Append("user_id=@user_id,");
			strSql.Append("[money]=@money,");
			strSql.Append("[state]=@state,");
			strSql.Append("start_time=@start_time,");
			strSql.Append("end_time=@end_time,");
			strSql.Append("create_time=@create_time,");
			strSql.Append("consume_datestring=@consume_datestring");
			strSql.Append(" where [id]=@id ");
			DbParameter[] parameters=
			{
				ParamHelper.MakeParam("@user_id",model.user_id),
				ParamHelper.MakeParam("@money",model.money),
				ParamHelper.MakeParam("@state",model.state),
				ParamHelper.MakeParam("@start_time",model.start_time.ToString()),
				ParamHelper.MakeParam("@end_time",model.end_time.ToString()),
				ParamHelper.MakeParam("@create_time",model.create_time.ToString()),
				ParamHelper.MakeParam("@consume_datestring",model.consume_datestring),
				ParamHelper.MakeParam("@id",model.id)};
			return (DbHelper.ExecuteSql(strSql.ToString(),parameters)>0?true:false);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int id)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from ");
			strSql.Append(currTableName);
			strSql.Append(" where [id]=@id");
			// Removes at most the row with this id and returns true only when a row was deleted.
			DbParameter[] parameters= { ParamHelper.MakeParam("@id",id)};
			return (DbHelper.ExecuteSql(strSql.ToString(),parameters)>0?true:false);
		}

		/// <summary>
		/// 得到一个对象
		/// </summary>
		public IDataReader GetReader(int topCount,string colNames,string andWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			// Only -1 means no limit; 0 builds "top 0" and returns no rows, and other positive
			// values cap the result at that many.
			strSql.Append(topCount==-1?"":"top "+topCount);
			strSql.Append(" "+colNames+" from ");
			strSql.Append(currTableName);
			strSql.Append("  where 1=1 "+andWhere);
			// The reader is returned open and must be closed by the caller.
			return DbHelper.ExecuteReader(strSql.ToString());
		}
		public QuareNor.App.Shop.Model.CouponInfo GetCouponInfo(int id)
		{
			QuareNor.App.Shop.Model.CouponInfo model=new QuareNor.App.Shop.Model.CouponInfo();
			bool result=false;
			// The columns are listed by name, and the mapper below reads exactly these names.
			IDataReader dr=GetReader(1,"[id], [no], user_id, [money], [state], start_time, end_time, create_time, consume_datestring"," and id="+id);
			if(dr!=null)
			{
				if(dr.Read())
				{
					// A null column becomes "" through ToString, so these checks leave numeric
					// fields at 0 and dates at DateTime.MinValue.
					if(dr["id"].ToString()!="")
					{
						model.id=int.Parse(dr["id"].ToString());
					}
					model.no=dr["no"].ToString();
					if(dr["user_id"].ToString()!="")
					{
						model.user_id=int.Parse(dr["user_id"].ToString());
					}
					if(dr["money"].ToString()!="")
					{
						model.money=double.Parse(dr["money"].ToString());
					}
					if(dr["state"].ToString()!="")
					{
						model.state=int.Parse(dr["state"].ToString());
					}
					if(dr["start_time"].ToString()!="")
					{
						model.start_time=DateTime.Parse(dr["start_time"].ToString());
					}
					if(dr["end_time"].ToString()!="")
					{
						model.end_time=DateTime.Parse(dr["end_time"].ToString());
					}
					if(dr["create_time"].ToString()!="")
					{
						model.create_time=DateTime.Parse(dr["create_time"].ToString());
					}
					model.consume_datestring=dr["consume_datestring"].ToString();

					result=true;
				}
				// Closed whether or not a row was read; the method returns null when the reader
				// was null or empty.
				dr.Close();
			}
			return result?model:null;
		}
		#endregion  BasicMethod
		#region  ExtensionMethod

		/// <summary>
		/// 得到一个对象，可以防止SQL注入。
		/// </summary>
		public QuareNor.App.Shop.Model.CouponInfo GetCouponInfo(string no)
		{
			QuareNor.App.Shop.Model.CouponInfo model=new QuareNor.App.Shop.Model.CouponInfo();
			bool result=false;
			// Same mapping as the id overload, but the number passes through SqlHelper.FieldFilter
			// before it is appended.
			IDataReader dr=GetReader(1,"[id], [no], user_id, [money], [state], start_time, end_time, create_time, consume_datestring"," and no=" + SqlHelper.FieldFilter(no));
			if(dr!=null)
			{
				if(dr.Read())
				{
					if(dr["id"].ToString()!="")
					{
						model.id=int.Parse(dr["id"].ToString());
					}
					model.no=dr["no"].ToString();
					if(dr["user_id"].ToString()!="")
					{
						model.user_id=int.Parse(dr["user_id"].ToString());
					}
					if(dr["money"].ToString()!="")
					{
						model.money=double.Parse(dr["money"].ToString());
					}
					if(dr["state"].ToString()!="")
					{
						model.state=int.Parse(dr["state"].ToString());
					}
					if(dr["start_time"].ToString()!="")
					{
						model.start_time=DateTime.Parse(dr["start_time"].ToString());
					}
					if(dr["end_time"].ToString()!="")
					{
						model.end_time=DateTime.Parse(dr["end_time"].ToString());
					}
					if(dr["create_time"].ToString()!="")
					{
						model.create_time=DateTime.Parse(dr["create_time"].ToString());
					}
					model.consume_datestring=dr["consume_datestring"].ToString();
					result=true;
				}
				dr.Close();
			}
			return result?model:null;
		}
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string andWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select top 1 [id] from ");
			strSql.Append(currTableName);
			strSql.Append(" where 1=1 "+andWhere);
			// Only the first id is selected, so DbHelper.Exists has at most one row to check; an
			// empty andWhere tests the whole table.
			return DbHelper.Exists(strSql.ToString());
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataTable GetList(string andWhere)
		{
			StringBuilder strSql=new StringBuilder();
			// Also returns admin_id, a column that CouponInfo does not carry.
			strSql.Append("select  [id], [no], user_id, admin_id, [money], state, start_time, end_time, create_time, consume_datestring");
			strSql.Append(" from " + currTableName + " where 1=1 " + andWhere);
			return DbHelper.GetDataTable(strSql.ToString());
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataTable GetList(int pageSize, int currPageCount, int recordCount,string strSql,string orderBy)
		{
			// strSql is complete SQL from the caller, handed to SqlHelper.GetPagingString with the
			// page size, currPageCount, total record count and orderBy.
			return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize,currPageCount,recordCount,strSql,orderBy));
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataTable GetList(int pageSize, int currPageCount, int recordCount,string colNames,string andWhere,string orderBy)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select " + colNames + " from " + currTableName);
			// An empty andWhere adds no where clause; otherwise it must start with " and ".
			if(andWhere!="")
				strSql.Append(" where 1=1 " + andWhere);

			return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize,currPageCount,recordCount,strSql.ToString(),orderBy));
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataTable GetList(int pageSize, int currPageCount, int recordCount,string colNames,string andWhere,string orderBy,string joinAsTableName,string joinColNames,string joinOn)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select " + colNames + " from " + currTableName);
			if(andWhere!="")
				strSql.Append(" where 1=1 " + andWhere);

			string s = SqlHelper.GetPagingString(pageSize,currPageCount,recordCount,strSql.ToString(),orderBy);
			// The paged coupon query is wrapped by SqlHelper.Join, and orderBy, restated for the
			// join alias, is appended after joinOn.
			return DbHelper.GetDataTable(SqlHelper.Join(s,joinAsTableName,joinColNames,joinOn+SqlHelper.GetJoinOrderBy(orderBy,joinAsTableName)));
		}

		/// <summary>
		/// 获得记录总数。
		/// </summary>
		public int GetCount(string andWhereOrderBy)
		{
			string s = "select count(1) from [" + currTableName + "] where 1=1 " + andWhereOrderBy;
			// Unlike Cart.GetCount, there is no null check, and the cast unboxes, so GetSingle
			// must return a boxed Int32; null or another numeric type would throw.
			return (int)DbHelper.GetSingle(s);
		}

		#endregion  ExtensionMethod
	}
}
