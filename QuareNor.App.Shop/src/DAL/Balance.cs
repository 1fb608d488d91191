/*
 * Two admin money operations on an order: paying it and refunding it. Each loads the order by
 * number, validates it, and collects SQL statements in a list. The statements cover the member's
 * balance, savings and points; a flow record; a member message; the order's money and state; the
 * coupon; and goods stock. The list is then run through DbHelper.ExecuteSqlTran as one call.
 * Payment sets the order state to 1 and takes stock away. Refund sets state 5 and gives stock
 * back. Both return true only when that call returns a positive count with an empty error message.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Database.Common.Simple;
using QuareNor.App.Shop.Model;
using QuareNor.App.UCenter.Model;
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Shop.DAL
{
    /// <summary>
    /// 余额操作
    /// </summary>
    public class Balance
    {
        /// <summary>
        /// Static, so it is shared by every instance in the process. PayForMoney holds it while it
        /// checks stock and runs the transaction, so two payments in one process do not overlap
        /// those steps. RefundForMoney never takes it.
        /// </summary>
        private static object lockHelper = new object();

        /// <summary>
        /// 余额支付（需配合有效的管理员session操作）
        /// </summary>
        /// <param name="adminId">管理员ID</param>
        /// <param name="orderNo">订单编号</param>
        /// <param name="money">金额</param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool PayForMoney(int adminId, string orderNo, double money, out string error)
        {
            // error stays empty on success. The stock loop below also relies on an empty error to
            // decide whether to go on to the database.
            error = "";
            bool result = false;

            // Column names on the users table come from UserConfig, so each is looked up before
            // being placed into SQL.
            string moneyField = UserConfig.GetFieldName("money");
            OrderInfo model = Order.GetOrderInfo(orderNo);

            #region 验证
            if (model == null)
            {
                error = "订单" + orderNo + "记录不存在！";
                return false;
            }
            if (model.state > 0)
            {
                error = "订单" + orderNo + "已付款！";
                return false;
            }
            // The balance is read as a string, and an empty result is treated as a missing
            // account.
            string moneyOld = IUser.GetObjectString(moneyField, "and " + UserConfig.GetFieldName("id") + "=" + model.user_id);
            if (moneyOld == "")
            {
                error = "会员" + model.user_id + "账号不存在！";
                return false;
            }
            // double.Parse throws if the stored balance is not a valid number.
            double moneyHave = double.Parse(moneyOld);
            // The balance is checked against the money argument, not the order's stored amount.
            // The same argument is deducted and written to the order. A cash-on-delivery order
            // (negative payonline_id) takes nothing from the balance, so it needs none.
            if (model.payonline_id >= 0 && moneyHave < money) { error = "会员" + model.user_id + "余额不够！"; return false; }
            #endregion

            #region sql语句
            // Statements are only collected here and nothing is written until ExecuteSqlTran runs
            // them. Any early return therefore leaves the database untouched.
            List<string> sql = new List<string>();
            //金钱及积分处理
            if (model.online == 1)
            {
                string userIdField = UserConfig.GetFieldName("id");
                string moneySaveonField = UserConfig.GetFieldName("money_saveon");
                string integralField = UserConfig.GetFieldName("integral");
                // A non-negative payonline_id deducts money from the balance and adds the order's
                // savings and points. Otherwise only savings and points are added. Example:
                // balance 100, money 30, money_saveon 5 and integral 10 give balance 70, savings
                // +5 and points +10.
                if (model.payonline_id >= 0)
                {
                    StringBuilder sbSql = new StringBuilder();
                    sbSql.Append("update " + UserConfig.UsersTableName + " set ");
                    sbSql.Append("[" + moneyField + "]=[" + moneyField + "]-" + money + "," + moneySaveonField + "=" + moneySaveonField + "+" + model.money_saveon + "," + integralField + "=" + integralField + "+" + model.integral);
                    sbSql.Append(" where " + userIdField + "=" + model.user_id);
                    sql.Add(sbSql.ToString());
                }
                else
                {
                    StringBuilder sbSql = new StringBuilder();
                    sbSql.Append("update " + UserConfig.UsersTableName + " set ");
                    sbSql.Append(moneySaveonField + "=" + moneySaveonField + "+" + model.money_saveon + "," + integralField + "=" + integralField + "+" + model.integral);
                    sbSql.Append(" where " + userIdField + "=" + model.user_id);
                    sql.Add(sbSql.ToString());
                }


                //插入账户记录
                FlowInfo flowInfo = new FlowInfo();
                flowInfo.user_id = model.user_id;
                flowInfo.admin_id = adminId;
                flowInfo.no = SysManager.GetNoString();
                // Payment writes direction 0 and refund writes 1, so each flow row shows which way
                // the money moved.
                flowInfo.direction = 0;
                flowInfo.money_operate = money;
                // A positive payonline_id is labelled with that payment method's name, or a fixed
                // fallback when the name is empty. Zero and negative ids are labelled as a balance
                // payment.
                if (model.payonline_id > 0)
                {
                    string payonlineName = QuareNor.App.Payment.BLL.Payonline.GetName(model.payonline_id);
                    flowInfo.remark = payonlineName != "" ? payonlineName : "未知支付";
                }
                else
                    flowInfo.remark = "余额支付";
                flowInfo.create_time = DateTime.Now;
                flowInfo.type = 0;
                string flowAddSql = QuareNor.App.Payment.BLL.Flow.GetAddSql(flowInfo);
                sql.Add(flowAddSql);

                //积分
                QuareNor.App.UCenter.Model.UMessageInfo uMessageInfo = new UMessageInfo();
                uMessageInfo.admin_id = adminId;
                uMessageInfo.user_id = model.user_id;
                uMessageInfo.type = 1;
                uMessageInfo.create_time = DateTime.Now;
                // The points gained are stored as text; the refund stores the same number with a
                // leading minus sign.
                uMessageInfo.info = model.integral.ToString();
                uMessageInfo.remark = "订单" + model.no + "完成付款所获" + model.integral + "积分";
                string uMessageAddSql = QuareNor.App.UCenter.BLL.UMessage.GetAddSql(uMessageInfo);
                sql.Add(uMessageAddSql);
            }

            //订单状态
            StringBuilder sqlOrder = new StringBuilder();
            sqlOrder.Append("update " + Order.currTableName + " set ");
            // The order's money is overwritten with the amount passed in, and its state is set to
            // 1. The refund's paid check (state above 0) accepts this state.
            sqlOrder.Append("[money]=" + money + ",[state]=1");
            sqlOrder.Append(" where [id]=" + model.id);
            sql.Add(sqlOrder.ToString());

            //优惠券
            if (model.coupon_no != "")
            {
                // The order's coupon is marked state 1 and given the current time as text; the
                // refund later sets the coupon to state 2.
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("update " + Coupon.currTableName + " set [state]=1,consume_datestring='" + DateTime.Now.ToString() + "'");
                sbSql.Append(" where [no]=" + SqlHelper.FieldFilter(model.coupon_no));
                sql.Add(sbSql.ToString());
            }
            #endregion

            // The shop's system model id selects the article table that holds the goods stock
            // columns.
            int shopSysModelId = ShopConfig.GetShopInfo().sys_model_id;

            // Goods lines of this order, matched by order number.
            DataTable dt = OrderGoods.GetList("goods_id,quantity", " and order_no=" + SqlHelper.FieldFilter(model.no));
            //单次立即扣减库存
            lock (lockHelper)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Any negative stock skips the check. Stock 3 against quantity 5 stops the
                        // loop with an error. Stock 5 against quantity 5 passes, and its update
                        // takes stock to 0 and adds 5 to ext_buy_count.
                        int extGoodsCount = int.Parse(dr["ext_goods_count"].ToString());//库存
                        int quantity = int.Parse(dr["quantity"].ToString());//数量
                        if (extGoodsCount >= 0 && extGoodsCount < quantity)//-1为库存非限定
                        {
                            error = "商品" + dr["title"].ToString() + "的库存不够！";
                            // break leaves the remaining lines unchecked. The non-empty error then
                            // skips the transaction, so none of the collected statements run.
                            break;
                        }
                        else
                        {
                            string sqlDt1 = "update " + Article.GetTableName(shopSysModelId) + " set ext_buy_count=ext_buy_count+" + dr["quantity"].ToString() + ",ext_goods_count=ext_goods_count-" + dr["quantity"].ToString() + " where [id]=" + dr["goods_id"].ToString();
                            sql.Add(sqlDt1);
                        }
                    }
                }

                if (error == "")
                {
                    #region 更新数据库
                    string errorMsg = "";
                    // All statements go to ExecuteSqlTran at once. Success needs a positive return
                    // and an empty errorMsg. A positive return that comes with a message is logged
                    // and still reported as false.
                    if (DbHelper.ExecuteSqlTran(sql, out errorMsg) > 0)
                    {
                        if (errorMsg == "")
                        {
                            result = true;
                        }
                        else
                        {
                            SysManager.LogErrorWriteln(GetType(), "支付购买错误:" + errorMsg);
                        }
                    }
                    else
                    {
                        //对执行不成功的sql进行输出
                        StringBuilder erSql = new StringBuilder();
                        // On a non-positive return, every statement is written to the error log
                        // behind a marker line, along with the order number and amount.
                        foreach (string item in sql)
                        {
                            erSql.Append("\r\n--Sql换行--\r\n" + item);
                        }
                        SysManager.LogErrorWriteln(GetType(), "支付购买错误->   订单编号：" + orderNo + "   金钱：" + money + "\r\n" + erSql);
                    }
                    #endregion
                }
            }

            // error stays empty when only the database step fails, so callers must check the
            // return value, not error alone.
            return result;
        }

        /// <summary>
        /// 退款（需配合有效的管理员session操作）
        /// </summary>
        /// <param name="orderNo">订单编号</param>
        /// <param name="adminId">管理员id</param>
        /// <param name="money">金额</param>
        /// <param name="error">错误提示</param>
        /// <returns>操作结果</returns>
        public bool RefundForMoney(int adminId, string orderNo, double money, out string error)
        {
            error = "";
            bool result = false;
            OrderInfo model = Order.GetOrderInfo(orderNo);

            int shopSysModelId = ShopConfig.GetShopInfo().sys_model_id;

            #region 验证
            if (model == null) { error = "订单" + orderNo + "记录不存在！"; return false; }
            // A refund needs a paid order (state above 0) that is not already in state 5. This
            // method sets state 5 below, so a second refund of the same order is rejected.
            if (model.state <= 0) { error = "订单" + orderNo + "还未付款！"; return false; }
            if (model.state == 5) { error = "订单" + orderNo + "已作废！"; return false; }
            // Unlike payment, this only checks that the account exists and never reads the
            // balance.
            if (!new IUser().Exists(model.user_id)) { error = "会员" + model.user_id + "账号不存在！"; return false; }
            #endregion

            #region sql语句
            List<string> sql = new List<string>();

            //金钱及积分处理
            if (model.online == 1)
            {
                string userIdField = UserConfig.GetFieldName("id");
                string moneyField = UserConfig.GetFieldName("money");
                string moneySaveonField = UserConfig.GetFieldName("money_saveon");
                string integralField = UserConfig.GetFieldName("integral");
                //插入账户记录
                FlowInfo flowInfo = new FlowInfo();
                flowInfo.user_id = model.user_id;
                flowInfo.admin_id = adminId;
                flowInfo.no = SysManager.GetNoString();
                // Direction 1 marks this flow as the reverse of the payment's direction 0.
                flowInfo.direction = 1;
                flowInfo.money_operate = money;
                if (model.payonline_id > 0)
                {
                    string payonlineName = QuareNor.App.Payment.BLL.Payonline.GetName(model.payonline_id);
                    flowInfo.remark = payonlineName != "" ? payonlineName + "退款" : "未知退款";
                }
                else
                    flowInfo.remark = "余额退款";
                flowInfo.create_time = DateTime.Now;
                flowInfo.type = 0;
                string flowAddSql = QuareNor.App.Payment.BLL.Flow.GetAddSql(flowInfo);
                sql.Add(flowAddSql);

                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("update " + UserConfig.UsersTableName + " set ");
                // The balance is credited only when money is positive. The savings and points
                // granted at payment are subtracted either way. Example: money 30, money_saveon 5
                // and integral 10 give balance +30, savings -5 and points -10.
                sbSql.Append((money > 0 ? "[" + moneyField + "]=[" + moneyField + "]+" + money + "," : ""));
                sbSql.Append(moneySaveonField + "=" + moneySaveonField + "-" + model.money_saveon + ",");
                sbSql.Append(integralField + "=" + integralField + "-" + model.integral);
                sbSql.Append(" where [" + userIdField + "]=" + model.user_id);
                sql.Add(sbSql.ToString());



                //积分
                QuareNor.App.UCenter.Model.UMessageInfo uMessageInfo = new UMessageInfo();
                uMessageInfo.admin_id = adminId;
                uMessageInfo.user_id = model.user_id;
                uMessageInfo.type = 1;
                uMessageInfo.create_time = DateTime.Now;
                uMessageInfo.info = "-" + model.integral.ToString();
                uMessageInfo.remark = "订单" + model.no + "退款所扣" + model.integral + "积分";
                string uMessageAddSql = QuareNor.App.UCenter.BLL.UMessage.GetAddSql(uMessageInfo);
                sql.Add(uMessageAddSql);
            }

            //商品库存增加处理
            DataTable dt = OrderGoods.GetList("goods_id,quantity", " and order_no=" + SqlHelper.FieldFilter(model.no));
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    //恢复原有的商品库存
                    string sqlDt1 = "update " + Article.GetTableName(shopSysModelId) + " set ext_goods_count=ext_goods_count+" + dr["quantity"].ToString() + " where [id]=" + dr["goods_id"].ToString();
                    // Each order line adds its quantity back to the goods' ext_goods_count.
                    sql.Add(sqlDt1);
                }
            }

            //订单状态
            StringBuilder sqlOrder = new StringBuilder();
            sqlOrder.Append("update " + Order.currTableName + " set ");
            // money_exit records the refunded amount and money is reduced by it. For example, paid
            // 100 and refund 30 give money 70 and money_exit 30. State 5 then blocks any further
            // refund.
            sqlOrder.Append("money_exit=" + money + ",[money]=[money]-" + money + ",[state]=5");
            sqlOrder.Append(" where [id]=" + model.id);
            sql.Add(sqlOrder.ToString());

            //优惠券
            if (model.coupon_no != "")
            {
                StringBuilder sbSql = new StringBuilder();
                // The coupon is set to state 2, and its consume time written at payment is left as
                // it is.
                sbSql.Append("update " + Coupon.currTableName + " set [state]=2");
                sbSql.Append(" where [no]=" + SqlHelper.FieldFilter(model.coupon_no));
                sql.Add(sbSql.ToString());
            }

            #endregion

            #region 更新数据库

            string errorMsg = "";
            // Same success rule as payment: a positive return and an empty errorMsg.
            if (DbHelper.ExecuteSqlTran(sql, out errorMsg) > 0)
            {
                if (errorMsg == "")
                {
                    result = true;
                }
                else
                {
                    SysManager.LogErrorWriteln(GetType(), "支付购买错误:" + errorMsg);
                }
            }
            else
            {
                //对执行不成功的sql进行输出
                StringBuilder erSql = new StringBuilder();
                // On a non-positive return, every statement is logged behind a marker line under a
                // refund heading with the order number and amount.
                foreach (string item in sql)
                {
                    erSql.Append("\r\n--Sql换行--\r\n" + item);
                }
                SysManager.LogErrorWriteln(GetType(), "退款错误->    订单编号：" + orderNo + "   金钱：" + money + "\r\n" + erSql);
            }
            #endregion

            // As with payment, error stays empty when only the database step fails.
            return result;
        }
    }
}
