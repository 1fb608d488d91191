/*
 * Stores recharge records in pay_incharge and credits them to users. Add inserts a record with
 * parameters, and GetInchargeInfo loads one by its number. PayFor uses that lookup to check the
 * state, then builds three statements: raise the user's balance, insert an income ledger row
 * through Flow.GetAddSql, and mark the record credited. It runs all three as one transaction, and
 * a state of 1 stops a second credit.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common;
using QuareNor.Database.Common.Simple;
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Payment.DAL
{
    /// <summary>
    /// 数据访问类:Incharge(充值记录)
    /// </summary>
    public class Incharge
    {
        internal static string currTableName = "pay_incharge";

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(InchargeInfo model)
        {
            string strSql = "insert into " + currTableName + " ([no],user_id,admin_id,[type],payonline_id,[money],[state],create_time)"
                + " values (@no,@user_id,@admin_id,@type,@payonline_id,@money,@state,@create_time)";
            DbParameter[] parameters = {
					ParamHelper.MakeParam("@no",model.no),
					ParamHelper.MakeParam("@user_id",model.user_id),
					ParamHelper.MakeParam("@admin_id",model.admin_id),
					ParamHelper.MakeParam("@type",model.type),
					ParamHelper.MakeParam("@payonline_id",model.payonline_id),
					ParamHelper.MakeParam("@money",model.money),
					ParamHelper.MakeParam("@state",model.state),
					ParamHelper.MakeParam("@create_time",model.create_time)};
            // Success means at least one row was inserted.
            return DbHelper.ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 按单号得到一个对象实体(无记录为null)
        /// </summary>
        public static InchargeInfo GetInchargeInfo(string no)
        {
            // top 1 returns the first match only, so when numbers repeat the later records are not
            // seen here.
            DataTable dt = DbHelper.GetDataTable("select top 1 * from " + currTableName + " where [no]=" + SqlHelper.FieldFilter(no));
            if (dt.Rows.Count == 0) return null;
            DataRow dr = dt.Rows[0];
            InchargeInfo model = new InchargeInfo();
            model.id = int.Parse(dr["id"].ToString());
            model.admin_id = int.Parse(dr["admin_id"].ToString());
            model.no = dr["no"].ToString();
            model.user_id = int.Parse(dr["user_id"].ToString());
            model.type = int.Parse(dr["type"].ToString());
            model.payonline_id = int.Parse(dr["payonline_id"].ToString());
            model.money = double.Parse(dr["money"].ToString());
            model.state = int.Parse(dr["state"].ToString());
            model.create_time = DateTime.Parse(dr["create_time"].ToString());
            return model;
        }

        /// <summary>
        /// 充值到账：加会员余额、写收入流水、置已到账，在一个事务中；已到账的不再加(返回真)
        /// </summary>
        public bool PayFor(int adminId, string no, out string msg)
        {
            InchargeInfo model = GetInchargeInfo(no);
            if (model == null) { msg = "充值记录不存在！"; return false; }
            // An already credited record returns true without adding money again, so a repeated
            // call looks like success to the caller.
            if (model.state == 1) { msg = "该充值已到账！"; return true; }

            FlowInfo flow = new FlowInfo();
            flow.user_id = model.user_id;
            flow.admin_id = adminId;
            // The ledger row gets a new number of its own; the recharge number appears only in the
            // remark.
            flow.no = SysManager.GetNoString();
            // direction 1 marks the ledger row as income.
            flow.direction = 1;
            flow.money_operate = model.money;
            string payonlineName = Payonline.GetName(model.payonline_id);
            // Without a payment-method name the remark uses "在线" instead, giving "在线充值，单号"
            // followed by the recharge number.
            flow.remark = (payonlineName != "" ? payonlineName : "在线") + "充值，单号" + model.no;
            flow.create_time = DateTime.Now;
            flow.type = model.type;

            // The balance column name comes from UserConfig and is bracketed for use in the
            // statement.
            string moneyField = "[" + UserConfig.GetFieldName("money") + "]";
            List<DbParamInfo> list = new List<DbParamInfo>();
            // The balance is raised inside SQL as money = money + @money, so the statement adds to
            // whatever value the row holds when it runs.
            list.Add(new DbParamInfo("update [" + UserConfig.UsersTableName + "] set " + moneyField + "=" + moneyField + "+@money where [" + UserConfig.GetFieldName("id") + "]=@user_id",
                new DbParameter[] { ParamHelper.MakeParam("@money", model.money), ParamHelper.MakeParam("@user_id", model.user_id) }));
            // No parameters are given because GetAddSql writes the values into the statement text.
            list.Add(new DbParamInfo(Flow.GetAddSql(flow), null));
            // Marking the record credited also replaces its admin_id with the admin who did the
            // crediting.
            list.Add(new DbParamInfo("update " + currTableName + " set [state]=1,admin_id=@admin_id where [no]=@no",
                new DbParameter[] { ParamHelper.MakeParam("@admin_id", adminId), ParamHelper.MakeParam("@no", no) }));
            // A positive result from the transaction counts as success; msg is set to "" in that
            // case.
            bool result = DbHelper.ExecuteSqlTran(list) > 0;
            msg = result ? "" : "充值到账失败！";
            return result;
        }
    }
}
