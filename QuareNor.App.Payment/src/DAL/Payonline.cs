/*
 * Reads and writes rows of the pay_payonline table. Each row is one online payment method, holding
 * its account, password, fee, type, enabled flag and comma-separated extra settings. Add and
 * Update bind every value as a parameter, while Delete, GetName and GetList put the id or filter
 * straight into the SQL text. GetPayonlineInfo goes through GetList and maps the first matching
 * row back into a PayonlineInfo. All queries run through the shared static DbHelper.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using QuareNor.Database.Common.Simple;
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Payment.DAL
{
    /// <summary>
    /// 数据访问类:Payonline
    /// </summary>
    public class Payonline
    {
        /// <summary>
        /// Table name shared by every query in the class; it is internal, so other classes in the
        /// assembly can use it as well.
        /// </summary>
        internal static string currTableName = "pay_payonline";

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PayonlineInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + currTableName);
            strSql.Append("([id],[key],[name],account,password,[fare],[type],[enable],[description],arr_str)");
            strSql.Append(" values (@id,@key,@name,@account,@password,@fare,@type,@enable,@description,@arr_str)");
            // enable is stored as the integer 1 or 0 rather than as a boolean.
            DbParameter[] parameters = {
					ParamHelper.MakeParam("@id",model.id),
					ParamHelper.MakeParam("@key",model.key),
					ParamHelper.MakeParam("@name",model.name),
					ParamHelper.MakeParam("@account",model.account),
					ParamHelper.MakeParam("@password",model.password),
					ParamHelper.MakeParam("@fare",model.fare),
					ParamHelper.MakeParam("@type",model.type),
					ParamHelper.MakeParam("@enable",model.enable?1:0),
					ParamHelper.MakeParam("@description",model.description),
					ParamHelper.MakeParam("@arr_str",model.arr_str)};
            // True when the insert affected at least one row.
            return DbHelper.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PayonlineInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName + " set ");
            strSql.Append("[key]=@key,[name]=@name,account=@account,password=@password,[fare]=@fare,");
            strSql.Append("[type]=@type,[enable]=@enable,[description]=@description,arr_str=@arr_str");
            // Matches by id alone and overwrites all nine other columns with the model's values;
            // returns false when no row has that id.
            strSql.Append(" where [id]=@id ");
            DbParameter[] parameters = {
					ParamHelper.MakeParam("@key",model.key),
					ParamHelper.MakeParam("@name",model.name),
					ParamHelper.MakeParam("@account",model.account),
					ParamHelper.MakeParam("@password",model.password),
					ParamHelper.MakeParam("@fare",model.fare),
					ParamHelper.MakeParam("@type",model.type),
					ParamHelper.MakeParam("@enable",model.enable?1:0),
					ParamHelper.MakeParam("@description",model.description),
					ParamHelper.MakeParam("@arr_str",model.arr_str),
					ParamHelper.MakeParam("@id",model.id)};
            return DbHelper.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            // id is an int, so it goes into the SQL as a plain number; the result is true when at
            // least one row was removed.
            return DbHelper.ExecuteSql("delete from [" + currTableName + "] where id=" + id) > 0;
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="andWhereOrderBy">and条件</param>
        public DataTable GetList(string andWhereOrderBy)
        {
            // The argument follows "where 1=1 " directly, so it must begin with " and ..." or "
            // order by ..."; an empty string returns every row, and " and id=5" returns at most
            // that one row.
            return DbHelper.GetDataTable("select * from [" + currTableName + "] where 1=1 " + andWhereOrderBy);
        }

        /// <summary>
        /// 取得最大ID(无记录为0)
        /// </summary>
        public static int GetMaxId()
        {
            object obj = DbHelper.GetSingle("select max(id) from " + currTableName);
            // A null result from GetSingle is reported as 0; any other value is parsed as an
            // integer.
            return obj == null ? 0 : int.Parse(obj.ToString());
        }

        /// <summary>
        /// 取得名称(无记录为空)
        /// </summary>
        public static string GetName(int id)
        {
            // Convert.ToString turns a null result into an empty string, so an id with no row
            // gives "" rather than null.
            return Convert.ToString(DbHelper.GetSingle("select top 1 [name] from " + currTableName + " where id=" + id));
        }

        /// <summary>
        /// 根据编号获得信息
        /// </summary>
        public PayonlineInfo GetPayonlineInfo(int id)
        {
            // Returns null when no row matches; if several rows match, only the first is used.
            DataTable dt = GetList(" and id=" + id);
            if (dt.Rows.Count == 0) return null;
            DataRow dr = dt.Rows[0];
            PayonlineInfo entity = new PayonlineInfo();
            entity.id = int.Parse(dr["id"].ToString());
            entity.key = dr["key"].ToString();
            entity.name = dr["name"].ToString();
            entity.account = dr["account"].ToString();
            entity.password = dr["password"].ToString();
            // An empty fee column reads as 0; otherwise it must parse as a double, so "2.5" gives
            // 2.5.
            entity.fare = dr["fare"].ToString() == "" ? 0 : double.Parse(dr["fare"].ToString());
            entity.type = dr["type"].ToString() == "" ? 0 : int.Parse(dr["type"].ToString());
            // Only a stored 1 counts as enabled.
            entity.enable = dr["enable"].ToString() == "1";
            entity.description = dr["description"].ToString();
            entity.arr_str = dr["arr_str"].ToString();
            return entity;
        }
    }
}
