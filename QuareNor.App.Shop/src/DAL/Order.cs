/*
 * Reads and changes the shp_order table and the state of each order. Create stores a new order,
 * then in one transaction copies the user's cart lines into the order goods table under the order
 * number and empties that user's cart. EntryRefund, SendGoods, Finished and Disabled each load the
 * order with GetOrderInfo(int), check its state and write the next state. These checks apply in
 * full only to orders whose online value is 1; other orders skip most or all of them. Queries are
 * built as text, with "where 1=1" followed by caller fragments that start with " and ", and the
 * listing methods use SqlHelper for paging and joins.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common;
using QuareNor.Database.Common.Simple;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.DAL
{
	/// <summary>
	/// 数据访问类:Order
	/// </summary>
	public class Order
	{
        /// <summary>
        /// This is internal so that other classes here can name the table, just as Create and
        /// Delete name the cart and order goods tables.
        /// </summary>
        internal static string currTableName = "shp_order";

		#region  BasicMethod
		/// <summary>
		/// 取得某些订单状态的数量
		/// </summary>
        /// <param name="andWhere">格式为 and [state]=?</param>
        public string[] GetOrderStateCount(params string[] andWhere)
        {
            // Stays null when andWhere is null, so callers get null instead of an array.
            string[] strArray = null;
            StringBuilder strSql = new StringBuilder();
            if (andWhere != null)
            {
                int arrLen = andWhere.Length;
                strArray = new string[arrLen];
                for (int i = 0; i < arrLen; i++)
                {
                    // Each condition becomes one subquery column. With " and [state]=0" and " and
                    // [state]=1", the statement is select (select count(1) from shp_order where
                    // 1=1 and [state]=0) as count0,(select count(1) ... and [state]=1) as count1,
                    // which yields a single row.
                    strSql.Append("(select count(1) from " + currTableName + " where 1=1 " + andWhere[i] + ") as count" + i.ToString() + ",");
                }
                // Trim removes the comma left after the last subquery.
                string allSql = "select " + strSql.ToString().Trim(',');
                IDataReader sqldr = DbHelper.ExecuteReader(allSql);
                if (sqldr != null)
                {
                    if (sqldr.Read())
                    {
                        for (int i = 0; i < arrLen; i++)
                        {
                            // Columns are read by position, so strArray[i] is the count for
                            // andWhere[i]. If no row is read, the entries stay null.
                            strArray[i] = sqldr[i].ToString();
                        }
                    }
                    sqldr.Close();
                }
            }
            return strArray;
        }
		#endregion  BasicMethod
		#region  ExtensionMethod
        /// <summary>
        /// Maps the reader's first row to an OrderInfo and closes the reader. Returns null when
        /// there is no reader or no row.
        /// </summary>
        private static Model.OrderInfo GetOrderInfo(IDataReader dr)
        {
            Model.OrderInfo model = new Model.OrderInfo();
            bool bo = false;
            if (dr != null)
            {
                if (dr.Read())
                {
                    // Empty text, as from a DBNull column, keeps the model's default instead of
                    // being parsed; the same holds for each numeric and date field below.
                    if (dr["id"].ToString() != "")
                    {
                        model.id = int.Parse(dr["id"].ToString());
                    }
                    model.no = dr["no"].ToString();
                    if (dr["user_id"].ToString() != "")
                    {
                        model.user_id = int.Parse(dr["user_id"].ToString());
                    }
                    model.realname = dr["realname"].ToString();
                    model.tel = dr["tel"].ToString();
                    model.mobile = dr["mobile"].ToString();

                    model.contact = dr["contact"].ToString();
                    model.zipcode = dr["zipcode"].ToString();
                    model.address = dr["address"].ToString();
                    if (dr["money"].ToString() != "")
                    {
                        model.money = double.Parse(dr["money"].ToString());
                    }
                    if (dr["money_real"].ToString() != "")
                    {
                        model.money_real = double.Parse(dr["money_real"].ToString());
                    }
                    if (dr["money_fare"].ToString() != "")
                    {
                        model.money_fare = double.Parse(dr["money_fare"].ToString());
                    }
                    if (dr["money_saveon"].ToString() != "")
                    {
                        model.money_saveon = double.Parse(dr["money_saveon"].ToString());
                    }
                    if (dr["money_exit"].ToString() != "")
                    {
                        model.money_exit = double.Parse(dr["money_exit"].ToString());
                    }
                    model.fare_text = dr["fare_text"].ToString();
                    if (dr["integral"].ToString() != "")
                    {
                        model.integral = int.Parse(dr["integral"].ToString());
                    }
                    model.coupon_no = dr["coupon_no"].ToString();
                    if (dr["delivery_id"].ToString() != "")
                    {
                        model.delivery_id = int.Parse(dr["delivery_id"].ToString());
                    }
                    model.delivery_name = dr["delivery_name"].ToString();
                    model.delivery_no = dr["delivery_no"].ToString();
                    if (dr["payonline_id"].ToString() != "")
                    {
                        model.payonline_id = int.Parse(dr["payonline_id"].ToString());
                    }
                    if (dr["state"].ToString() != "")
                    {
                        model.state = int.Parse(dr["state"].ToString());
                    }
                    if (dr["online"].ToString() != "")
                    {
                        model.online = int.Parse(dr["online"].ToString());
                    }
                    model.remark = dr["remark"].ToString();
                    if (dr["create_time"].ToString() != "")
                    {
                        model.create_time = DateTime.Parse(dr["create_time"].ToString());
                    }
                    if (dr["payfor_time"].ToString() != "")
                    {
                        model.payfor_time = DateTime.Parse(dr["payfor_time"].ToString());
                    }
                    if (dr["confirm_time"].ToString() != "")
                    {
                        model.confirm_time = DateTime.Parse(dr["confirm_time"].ToString());
                    }
                    if (dr["send_time"].ToString() != "")
                    {
                        model.send_time = DateTime.Parse(dr["send_time"].ToString());
                    }
                    bo = true;
                }
                dr.Close();
            }
            return bo ? model : null;
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.OrderInfo GetOrderInfo(int id)
        {
            Model.OrderInfo model = null;
            // Only the first row with that id is read.
            IDataReader sqldr = DAL.Order.GetReader(1, "*", " and [id]=" + id);
            model = GetOrderInfo(sqldr);
            return model;
        }
        public static Model.OrderInfo GetOrderInfo(string no)
        {
            Model.OrderInfo model = null;
            // The order number is text, so it passes through SqlHelper.FieldFilter before it joins
            // the query.
            IDataReader sqldr = DAL.Order.GetReader(1, "*", " and [no]=" + SqlHelper.FieldFilter(no));
            model = GetOrderInfo(sqldr);
            return model;
        }
        /// <summary>
        /// 获得订单ID
        /// </summary>
        public int GetOrderId(string no)
        {
            object obj = DbHelper.GetSingle("select top 1 [id] from " + currTableName + " where [no]=" + SqlHelper.FieldFilter(no));
            // 0 means that no order has that number.
            return obj != null ? int.Parse(obj.ToString()) : 0;
        }
        /// <summary>
        /// 获得订单NO,用于验证不为空
        /// </summary>
        public string GetOrderNo(int id)
        {
            object obj = DbHelper.GetSingle("select top 1 [no] from " + currTableName + " where [id]=" + id);
            // An empty string means that no order has that id, and Delete relies on this to detect
            // a missing order.
            return obj != null ? obj.ToString() : "";
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        private bool Add(Model.OrderInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // This method is private, so orders are stored only through Create, which also moves
            // the cart lines.
            strSql.Append("insert into " + currTableName + "([no],user_id,realname,tel,mobile,contact,zipcode,address,[money],money_real,money_fare,money_saveon,money_exit,fare_text,integral,coupon_no,delivery_id,delivery_name,delivery_no,payonline_id,[state],online,remark,create_time,payfor_time,confirm_time,send_time)");
            strSql.Append(" values (");
            strSql.Append("@no,@user_id,@realname,@tel,@mobile,@contact,@zipcode,@address,@money,@money_real,@money_fare,@money_saveon,@money_exit,@fare_text,@integral,@coupon_no,@delivery_id,@delivery_name,@delivery_no,@payonline_id,@state,@online,@remark,@create_time,@payfor_time,@confirm_time,@send_time)");
            // The parameters follow the column order, and the four dates are sent as
            // DateTime.ToString text.
            DbParameter[] parameters = {
					ParamHelper.MakeParam("@no", model.no),
					ParamHelper.MakeParam("@user_id", model.user_id),
					ParamHelper.MakeParam("@realname", model.realname),
					ParamHelper.MakeParam("@tel", model.tel),
					ParamHelper.MakeParam("@mobile", model.mobile),
					ParamHelper.MakeParam("@contact", model.contact),
					ParamHelper.MakeParam("@zipcode", model.zipcode),
					ParamHelper.MakeParam("@address", model.address),
					ParamHelper.MakeParam("@money", model.money),
					ParamHelper.MakeParam("@money_real", model.money_real),
					ParamHelper.MakeParam("@money_fare", model.money_fare),
					ParamHelper.MakeParam("@money_saveon", model.money_saveon),
					ParamHelper.MakeParam("@money_exit", model.money_exit),
					ParamHelper.MakeParam("@fare_text", model.fare_text),
					ParamHelper.MakeParam("@integral", model.integral),
					ParamHelper.MakeParam("@coupon_no", model.coupon_no),
					ParamHelper.MakeParam("@delivery_id", model.delivery_id),
					ParamHelper.MakeParam("@delivery_name", model.delivery_name),
					ParamHelper.MakeParam("@delivery_no", model.delivery_no),
					ParamHelper.MakeParam("@payonline_id", model.payonline_id),
					ParamHelper.MakeParam("@state", model.state),
					ParamHelper.MakeParam("@online", model.online),
					ParamHelper.MakeParam("@remark", model.remark),
					ParamHelper.MakeParam("@create_time", model.create_time.ToString()),
					ParamHelper.MakeParam("@payfor_time", model.payfor_time.ToString()),
					ParamHelper.MakeParam("@confirm_time", model.confirm_time.ToString()),
					ParamHelper.MakeParam("@send_time", model.send_time.ToString())};
            return DbHelper.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
        /// <summary>
        /// 创建订单实体
        /// </summary>
        public bool Create(Model.OrderInfo model)
        {
            // The state is forced to NotPay before the insert, whatever the caller set. If the
            // insert fails, nothing else runs and false is returned.
            bool bo = false;
            //最后处理：订单状态
            model.state = (int)Type_OStatus.NotPay;

            //生成订单
            if (Add(model))
            {
                //拷贝购物车订单,并生成清空购物车
                string error = "";
                // The copy and the cart delete run in one transaction, with the copy first, so the
                // cart lines are read before they are removed.
                System.Collections.Generic.List<string> strSqlList = new System.Collections.Generic.List<string>();

                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into " + DAL.OrderGoods.currTableName + " (");
                strSql.Append("channel_id,order_no,user_id,goods_id,goods_attr_info,goods_attr_json,");
                strSql.Append("quantity,[price],price_market,price_attr,[money],money_saveon,[integral],[state],create_time)");
                strSql.Append(" select ");
                strSql.Append(" b.channel_id,");
                // Every copied line gets this order's number, which is the link Delete later uses
                // to remove the order goods.
                strSql.Append(SqlHelper.FieldFilter(model.no) + ",");
                strSql.Append("b.user_id,b.goods_id,b.goods_attr_info,b.goods_attr_json,");
                strSql.Append("b.quantity,b.[price],b.price_market,b.price_attr,b.[money],b.money_saveon,b.[integral],b.[state],b.create_time");
                // All of the user's cart lines are copied, whatever their channel.
                strSql.Append(" from " + DAL.Cart.currTableName + " as b where b.user_id=" + model.user_id);
                strSqlList.Add(strSql.ToString());

                strSql = new StringBuilder();
                strSql.Append("delete from [" + DAL.Cart.currTableName + "] ");
                strSql.Append(" where user_id=" + model.user_id);
                strSqlList.Add(strSql.ToString());

                // Success is judged only by the error text: any non-empty text counts as failure.
                DbHelper.ExecuteSqlTran(strSqlList, out error);
                // The order row was written before and outside the transaction. On failure it is
                // deleted separately by its number, the error is logged, and Create returns false.
                if (error != "")
                {
                    //回溯原来的操作，这样不能嵌套
                    DbHelper.ExecuteSql("delete from [" + DAL.Order.currTableName + "] where [no]=" + SqlHelper.FieldFilter(model.no));
                    SysManager.LogErrorWriteln(this.GetType(), error);
                }
                else
                {
                    bo = true;
                }
            }
            return bo;
        }
        /// <summary>
        /// 申请退款
        /// </summary>
        public bool EntryRefund(int id, int userId, out string error)
        {
            // The checks run in order, and the first failure sets error and returns false: missing
            // order, order of another user, state outside 0 to 5, or a refund already requested.
            Model.OrderInfo model = DAL.Order.GetOrderInfo(id);
            error = "";
            if (model == null)
            {
                error = "您购买商品的订单不存在！";
                return false;
            }
            else if (model.user_id != userId)
            {
                error = "非法退款！";
                return false;
            }
            else if (model.state < 0 || model.state > 5)
            {
                error = "退款参数错误！";
                return false;
            }
            else if (model.state == (int)Type_OStatus.ApplyforRefund)
            {
                error = "您正在退款中！";
                return false;
            }
            else
            {
                // Orders with online value 1 must also be paid, not disabled, have a positive
                // money and still be within the refund window. Other orders go straight to the
                // update.
                if (model.online == 1)
                {
                    if (model.state == (int)Type_OStatus.NotPay)
                    {
                        error = "您未付款！";
                        return false;
                    }
                    else if (model.state == (int)Type_OStatus.Disabled)
                    {
                        error = "您的订单已作废！";
                        return false;
                    }
                    else if (model.money <= 0)
                    {
                        error = "申请退款失败，您购买的商品还没有支付！";
                        return false;
                    }
                    //商城配置信息
                    Model.ShopInfo shopConfigInfo = ShopConfig.GetShopInfo();
                    if (shopConfigInfo == null)
                    {
                        error = "申请退款失败，商城配置异样不存在！";
                        return false;
                    }
                    // The window is counted from create_time. With refund_expired_days set to 7,
                    // an order created at noon on day 1 can request a refund until noon on day 8.
                    if (model.create_time.AddDays(shopConfigInfo.refund_expired_days) < DateTime.Now)
                    {
                        error = "申请退款失败，已过退货或退款期！";
                        return false;
                    }
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update " + currTableName + " set ");
                // The refund request is written as the literal state 4.
                strSql.Append("[state]=4 where ");
                strSql.Append("[id]=" + model.id);
                return DbHelper.ExecuteSql(strSql.ToString()) > 0;
            }
        }
        /// <summary>
        /// 修改运费
        /// </summary>
        public bool ModifyFare(int id, double appFare, bool addOption, string fareText)
        {
            // appFare is added to or subtracted from both money and money_fare. For example, with
            // money 100, money_fare 10 and appFare 5, addOption true gives 105 and 15, and false
            // gives 95 and 5.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            if (addOption)
            {
                strSql.Append("[money]=[money]+" + appFare);
                strSql.Append(",money_fare=money_fare+" + appFare);
                strSql.Append(",fare_text=" + SqlHelper.FieldFilter(fareText));
            }
            else
            {
                strSql.Append("[money]=[money]-" + appFare);
                strSql.Append(",money_fare=money_fare-" + appFare);
                strSql.Append(",fare_text=" + SqlHelper.FieldFilter(fareText));
            }
            // Only an order in state 0 is changed. For any other state, or an unknown id, no row
            // is updated and false is returned.
            strSql.Append(" where [state]=0 and [id]=" + id);
            return DbHelper.ExecuteSql(strSql.ToString()) > 0;
        }
        /// <summary>
        /// 修改运费说明
        /// </summary>
        public bool ModifyFareText(int id, string fareText)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set fare_text=" + SqlHelper.FieldFilter(fareText));
            strSql.Append(" where [state]=0 and [id]=" + id);
            // As in ModifyFare, only an order in state 0 is changed.
            return DbHelper.ExecuteSql(strSql.ToString()) > 0;
        }
        /// <summary>
        /// 发货给客户，适用线上选择了配送方式、线下无需客户选择配送方式
        /// </summary>
        public bool SendGoods(int id, string deliveryName, string deliveryNo, out string error)
        {
            Model.OrderInfo model = DAL.Order.GetOrderInfo(id);
            error = "";
            //验证：非法客户订单状态
            if (model == null)
            {
                error = "商品的订单不存在！";
                return false;
            }
            else
            {
                if (model.online == 1)  //线上线下订单生成UI不同，所以需要区分
                {
                    // For online orders the checks run in this order: a delivery must be chosen,
                    // payment must be recorded unless payonline_id is 1, the state must not be
                    // past YetPay, and both the delivery name and number must be given.
                    if (model.delivery_id == 0)
                    {
                        error = "发货错误：该订单为无需配送！";
                        return false;
                    }
                    else if (model.payonline_id != 1 && model.state < (int)Type_OStatus.YetPay)
                    {
                        error = "发货错误：客户还未付款！";  //线下付款
                        return false;
                    }
                    else if (model.state > (int)Type_OStatus.YetPay)
                    {
                        error = "发货错误：已发货给客户或交易已完成！";
                        return false;
                    }
                    if (deliveryName == "" || deliveryNo == "")
                    {
                        error = "发货错误：快递名不能为空，或快递单号不能为空！";
                        return false;
                    }
                }

                // Orders whose online value is not 1 reach this update without any of the checks
                // above.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update " + currTableName + " set ");
                // The new state is Type_OStatus.Returned. send_time is written as the current time
                // in DateTime.ToString text.
                strSql.Append("state=" + (int)Type_OStatus.Returned + ",delivery_name=" + SqlHelper.FieldFilter(deliveryName) + ",");
                strSql.Append("delivery_no=" + SqlHelper.FieldFilter(deliveryNo) + ",");
                strSql.Append("send_time='" + DateTime.Now.ToString() + "'");
                strSql.Append(" where [id]=" + model.id);
                return DbHelper.ExecuteSql(strSql.ToString()) > 0;
            }
        }
        /// <summary>
        /// 客户确认完成
        /// </summary>
        public bool Finished(int id, out string error)
        {
            Model.OrderInfo model = DAL.Order.GetOrderInfo(id);
            error = "";
            //验证：非法客户订单状态
            if (model == null)
            {
                error = "商品的订单不存在！";
                return false;
            }
            else
            {
                if (model.online == 1)  //线上线下订单生成UI不同，所以需要区分
                {
                    // An online order can be confirmed only when its state lies between YetPay and
                    // Confirm; other orders skip this check.
                    if (model.state < (int)Type_OStatus.YetPay)
                    {
                        error = "确认错误：客户还未付款！";
                        return false;
                    }
                    else if (model.state > (int)Type_OStatus.Confirm)
                    {
                        error = "确认错误：客户已申请退款或订单已作废";
                        return false;
                    }
                }

                StringBuilder strSql = new StringBuilder();
                strSql.Append("update " + currTableName + " set ");
                strSql.Append("[state]=" + (int)Type_OStatus.Confirm + ",confirm_time='" + DateTime.Now.ToString() + "'");
                strSql.Append(" where [id]=" + model.id);
                return DbHelper.ExecuteSql(strSql.ToString()) > 0;
            }
        }
        /// <summary>
        /// 卖家作废订单
        /// </summary>
        public bool Disabled(int id, out string error)
        {
            Model.OrderInfo model = DAL.Order.GetOrderInfo(id);
            error = "";
            //验证：非法客户订单状态
            if (model == null)
            {
                error = "商品的订单不存在！";
                return false;
            }
            else
            {
                if (model.online == 1)  //线上线下订单生成UI不同，所以需要区分
                {
                    // An online order can be disabled only after a refund was requested; other
                    // orders can be disabled in any state.
                    if (model.state != (int)Type_OStatus.ApplyforRefund)
                    {
                        error = "修改订单错误： 订单没有申请退款";
                        return false;
                    }
                }

                StringBuilder strSql = new StringBuilder();
                strSql.Append("update " + currTableName + " set ");
                strSql.Append("[state]=" + (int)Type_OStatus.Disabled);
                strSql.Append(" where [id]=" + model.id);
                return DbHelper.ExecuteSql(strSql.ToString()) > 0;
            }
        }
        /// <summary>
        /// 删除订单
        /// </summary>
        public bool Delete(int id, out string error)
        {
            error = "";
            //验证：非法的订单ID
            string orderNo = GetOrderNo(id);
            if (orderNo == "")
            {
                error = "删除订单错误，订单不存在！";
                return false;
            }
            else if (GetCount(" and [id]=" + id + " and ([state]=0 or [state]=5)") == 0)
            {
                error = "不能删除没确定或已完成的订单" + id;
                return false;
            }
            else
            {
                //先删除订单然后再删除订单商品
                System.Collections.Generic.List<string> strSqlList = new System.Collections.Generic.List<string>();
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from ");
                strSql.Append(currTableName);
                // The state condition is repeated in the delete itself, so it removes only an
                // order that is still in state 0 or 5.
                strSql.Append(" where [id]=" + id + " and ([state]=0 or [state]=5) ");
                strSqlList.Add(strSql.ToString());

                // The builder is cleared and reused for the second statement.
                strSql.Remove(0, strSql.Length);
                strSql.Append("delete from ");
                strSql.Append(DAL.OrderGoods.currTableName);
                strSql.Append(" where order_no=" + SqlHelper.FieldFilter(orderNo));
                strSqlList.Add(strSql.ToString());

                // A positive result from the transaction counts as success. Otherwise error is
                // replaced by the message about the order's state.
                if (DbHelper.ExecuteSqlTran(strSqlList, out error) > 0)
                {
                    return true;
                }
                else
                {
                    //没有记录被删除
                    error = "不能删除没确定或已完成的订单" + id;
                    return false;
                }
            }
        }
		/// <summary>
		/// page基类方法
		/// </summary>
		public static IDataReader GetReader(int topCount,string colNames, string andWhereOrderBy)
		{
			StringBuilder strSql=new StringBuilder();
			// A positive topCount adds a top clause. The caller's text follows "where 1=1" and may
			// end with an order by.
			strSql.Append("select "+(topCount>0?"top "+topCount:"")+" "+colNames+" from "+currTableName+"  where 1=1 " + andWhereOrderBy);
            // The reader is returned open and must be closed by the caller.
            return QuareNor.Database.Common.Simple.DbHelper.ExecuteReader(strSql.ToString());
		}
        /// <summary>
        /// 排序基类方法
        /// </summary>
        public System.Data.DataTable GetList(string andWhereOrderBy)
        {
			// andWhereOrderBy is passed as the format argument, so its text is placed after "where
			// 1=1" as it is.
			return DbHelper.GetDataTable(string.Format("select * from [" + currTableName + "] where 1=1 {0}",andWhereOrderBy));
        }
        /// <summary>
        /// 排序、前多少条记录基类方法
        /// </summary>
        public System.Data.DataTable GetList(int topCount, string andWhereOrderBy)
        {
			// A topCount of zero or less returns all matching rows.
			string strTop=topCount<=0?"":" top "+topCount.ToString();
			return DbHelper.GetDataTable(string.Format("select {0} * from [" + currTableName + "] where 1=1 {1}",strTop,andWhereOrderBy));
        }
		/// <summary>
        /// 分页基类方法，适用数据量大
        /// </summary>
        public System.Data.DataTable GetList(int pageSize,int currPageCount,int recordCount,string strSql,string orderBy)
        {
			// The caller supplies the whole inner select, and only the paging is added here.
			return DbHelper.GetDataTable(Cms.Custom.SqlHelper.GetPagingString(pageSize,currPageCount,recordCount,strSql,orderBy));
        }
		/// <summary>
        /// 分页方法
        /// 注意:参数中原有" 、]"排序应该去掉，GetList方法内已加这些符
        /// </summary>
        public System.Data.DataTable GetList(int pageSize,int currPageCount,int recordCount,string colNames,string andWhere,string orderBy)
        {
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select "+colNames+" from "+currTableName);
			// An empty andWhere leaves the select without a where clause.
			if (andWhere!="")
			{
				strSql.Append(" where 1=1 " + andWhere);
			}
			return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy));
        }
		/// <summary>
        /// 分页方法2,可以关联其他列，但关联的表名必须在列前要加表名以区分
        /// 注意:参数中原有" 、]"排序应该去掉，GetList方法内已加这些符
        /// </summary>
        public System.Data.DataTable GetList(int pageSize,int currPageCount,int recordCount,string colNames,string andWhere,string orderBy,string joinAsTableName,string joinColNames,string joinOn)
        {
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select "+colNames+" from "+currTableName);
			if (andWhere!="")
			{
				strSql.Append(" where 1=1 " + andWhere);
			}
            //自然排序：避免多表排序时引起的order by 1,id 混乱
            string pagingSql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy);
            // The page is taken from the order table first and then joined.
            // SqlHelper.GetJoinOrderBy maps the order by onto the join alias.
            return DbHelper.GetDataTable(SqlHelper.Join(pagingSql, joinAsTableName, joinColNames, joinOn + SqlHelper.GetJoinOrderBy(orderBy,joinAsTableName)));
        }
		
        /// <summary>
        /// 基类方法
        /// </summary>
        public int GetCount(string andWhereOrderBy)
        {
			string strSql="select count(1) from ["+currTableName+"] where 1=1 " + andWhereOrderBy;
            object obj = DbHelper.GetSingle(strSql);
            // No result counts as 0.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int orderId,int userId)
		{
			// Returns true only when the order exists and belongs to that user.
			string sql="select top 1 [id] from ["+currTableName+"] where [id]="+orderId+ " and [user_id]= "+userId.ToString();
			return DbHelper.Exists(sql);
		}
		#endregion
		#region  UserMethod
        /// <summary>
        /// 最近记录的数据表
        /// </summary>
        /// <param name="eDays">几天以内，为0则为全部</param>
        /// <param name="andWhere">格式为 and [state]=?</param>
        public System.Data.DataTable GetDownList(int topCount, int eDays, string andWhere)
        {
			StringBuilder strSql=new StringBuilder();
            // topCount is always written into a top clause. Orders are aliased a, and username and
            // email come from the users table aliased b.
            strSql.Append("select top " + topCount + " a.*,b.username,b.email from " + currTableName + " as a ");
            // Every " and " in andWhere is rewritten to qualify the order column, so " and
            // [state]=1" becomes " and a.[state]=1".
            strSql.Append("left join " + Cms.Custom.UserConfig.UsersTableName + " as b on a.user_id=b.id where 1=1 " + andWhere.Replace(" and ", " and a."));
            if (eDays > 0)
            {
                // eDays keeps only orders created within that many days, and 0 or less keeps all.
                // SiteConfig.IsAccess picks the Access or the SQL Server form of datediff.
                strSql.Append(Cms.Custom.SiteConfig.IsAccess ? " and datediff('d',a.create_time,Now())<=" : " and datediff(day,a.create_time,getdate())<=");
                strSql.Append(eDays.ToString());
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }
        /// <summary>
        /// 活动中管理的订单列表，非个人订单
        /// </summary>
        public System.Data.DataTable GetUDataList(int pageSize,int currPageCount,string andWhere,string orderBy,out int recordCount)
        {
            StringBuilder sqlWhere = new StringBuilder();
            sqlWhere.Append("select * from " + currTableName + " where 1=1 ");
            if (andWhere != "")
            {
                sqlWhere.Append(andWhere);
            }
            // The total is counted with the same andWhere before paging, because GetPagingString
            // takes the record count as an argument. The caller also receives it through
            // recordCount.
            recordCount = GetCount(andWhere.ToString());

            // The joined columns are all order columns plus the user's name, email and picture.
            // Their field names are looked up through UserConfig.GetFieldName.
            StringBuilder joinCols = new StringBuilder();   //注意格式有空格
            joinCols.Append("a.*,");
            joinCols.Append("b." + UserConfig.GetFieldName("username") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("email") + ",");
            joinCols.Append("b." + UserConfig.GetFieldName("pic"));

            //自然排序
            string pagingSql = Cms.Custom.SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, sqlWhere.ToString(), orderBy);
            // The paged order rows are aliased a and left joined to the users table on user_id, so
            // orders without a matching user still appear. The order by is mapped onto alias a.
            pagingSql = Cms.Custom.SqlHelper.Join(pagingSql, "as a", joinCols.ToString(),
                "left join " + UserConfig.UsersTableName + " as b on a.user_id=b." + UserConfig.GetFieldName("id") + Cms.Custom.SqlHelper.GetJoinOrderBy(orderBy,"a"));

            return DbHelper.GetDataTable(pagingSql);
        }
        #endregion  UserMethod
	}
}
