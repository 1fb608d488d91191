/*
 * Reads and writes the pay_flow account-ledger table. GetAddSql only builds an insert statement,
 * so a caller can run it inside its own transaction, as Incharge.PayFor does together with the
 * balance update. Reads go through GetCount, the paged GetList and GetUDataList, and the two
 * GetFlowInfo overloads, which share one private row-mapping helper.
 */
using System;
using System.Data;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common.Simple;
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Payment.DAL
{
    /// <summary>
    /// 数据访问类:Flow(账户流水)
    /// </summary>
    public class Flow
    {
        /// <summary>
        /// Internal so that other data-access classes in this assembly can use the same table name.
        /// </summary>
        internal static string currTableName = "pay_flow";

        /// <summary>
        /// 获取添加语句(供调用者放入同一事务执行)
        /// </summary>
        public static string GetAddSql(FlowInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + currTableName + " (user_id,admin_id,[no],direction,money_operate,remark,create_time,[type]) values (");
            // Text values are passed through StrFilter and quoted, while numeric values are
            // concatenated directly.
            strSql.Append(model.user_id + "," + model.admin_id + ",'" + SqlHelper.StrFilter(model.no) + "',");
            strSql.Append(model.direction + "," + model.money_operate + ",'" + SqlHelper.StrFilter(model.remark) + "',");
            // The creation time is written as text in the form yyyy-MM-dd HH:mm:ss.
            strSql.Append("'" + model.create_time.ToString("yyyy-MM-dd HH:mm:ss") + "'," + model.type + ")");
            return strSql.ToString();
        }

        /// <summary>
        /// 查询个数
        /// </summary>
        public int GetCount(string andWhere)
        {
            // andWhere follows "where 1=1", so it must begin with "and" or be empty; a null scalar
            // result counts as 0.
            object obj = DbHelper.GetSingle("select count(1) from [" + currTableName + "] where 1=1 " + andWhere);
            return obj == null ? 0 : int.Parse(obj.ToString());
        }

        /// <summary>
        /// 分页获取数据列表(页码从1起)
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            // The paging builder wraps this query and needs the total record count from the
            // caller.
            string strSql = "select " + colNames + " from " + currTableName + " where 1=1 " + andWhere;
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql, orderBy));
        }

        /// <summary>
        /// 分页获取数据列表，带会员名(页码从1起)
        /// </summary>
        public DataTable GetUDataList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            // The count is taken first because the paging builder needs it and the caller receives
            // it through recordCount.
            recordCount = GetCount(andWhere);
            string sql = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, "select * from " + currTableName + " where 1=1 " + andWhere, orderBy);
            // The page is taken first as alias a, then joined to the user table for the name.
            sql = SqlHelper.Join(sql, "as a", "a.*,b." + UserConfig.GetFieldName("username"), "left join " + UserConfig.UsersTableName + " as b on a.user_id=b." + UserConfig.GetFieldName("id") + SqlHelper.GetJoinOrderBy(orderBy, "a"));
            return DbHelper.GetDataTable(sql);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static FlowInfo GetFlowInfo(int id)
        {
            return GetFlowInfo(DbHelper.GetDataTable("select top 1 * from " + currTableName + " where id=" + id));
        }

        /// <summary>
        /// 按流水号得到一个对象实体
        /// </summary>
        public static FlowInfo GetFlowInfo(string no)
        {
            return GetFlowInfo(DbHelper.GetDataTable("select top 1 * from " + currTableName + " where [no]=" + SqlHelper.FieldFilter(no)));
        }

        private static FlowInfo GetFlowInfo(DataTable dt)
        {
            // No matching row gives null.
            if (dt.Rows.Count == 0) return null;
            DataRow dr = dt.Rows[0];
            FlowInfo model = new FlowInfo();
            // Every column is parsed from its string form; a DBNull value becomes "" and makes
            // Parse throw.
            model.id = int.Parse(dr["id"].ToString());
            model.user_id = int.Parse(dr["user_id"].ToString());
            model.admin_id = int.Parse(dr["admin_id"].ToString());
            model.no = dr["no"].ToString();
            model.direction = int.Parse(dr["direction"].ToString());
            model.money_operate = double.Parse(dr["money_operate"].ToString());
            model.remark = dr["remark"].ToString();
            model.create_time = DateTime.Parse(dr["create_time"].ToString());
            model.type = int.Parse(dr["type"].ToString());
            return model;
        }
    }
}
