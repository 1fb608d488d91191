/*
 * Reads, counts, deletes and pages rows of the ucl_message table, and builds insert SQL for a
 * message without running it. Filters are raw SQL fragments appended after "where 1=1 ", so they
 * must start with " and".
 */
using System;
using System.Data;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common.Simple;
using QuareNor.App.UCenter.Model;

namespace QuareNor.App.UCenter.DAL
{
    /// <summary>
    /// 信息表(UMessage)数据访问类
    /// </summary>
    public class UMessage
    {
        public static readonly string currTableName = "ucl_message";

        /// <summary>
        /// 获取一条UMessageInfo
        /// </summary>
        public UMessageInfo GetUMessageInfo(int id)
        {
            // Every column is parsed with int.Parse or DateTime.Parse, so each must hold a value
            // of that type; when no row matches, the result is null.
            DataTable dt = DbHelper.GetDataTable("select top 1 * from " + currTableName + " where id=" + id);
            if (dt.Rows.Count == 0) return null;
            DataRow dr = dt.Rows[0];
            UMessageInfo model = new UMessageInfo();
            model.id = int.Parse(dr["id"].ToString());
            model.admin_id = int.Parse(dr["admin_id"].ToString());
            model.user_id = int.Parse(dr["user_id"].ToString());
            model.info = dr["info"].ToString();
            model.remark = dr["remark"].ToString();
            model.create_time = DateTime.Parse(dr["create_time"].ToString());
            model.looked = int.Parse(dr["looked"].ToString());
            model.type = int.Parse(dr["type"].ToString());
            return model;
        }

        /// <summary>
        /// 获取添加语句(供调用者放入同一事务执行)
        /// </summary>
        public static string GetAddSql(UMessageInfo model)
        {
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("insert into " + currTableName + " (admin_id,user_id,info,remark,create_time,looked,[type]) values (");
            // Values are written into the SQL text itself: numbers directly, the two text fields
            // through SqlHelper.StrFilter, and create_time as yyyy-MM-dd HH:mm:ss.
            sqlStr.Append(model.admin_id + "," + model.user_id + ",");
            sqlStr.Append("'" + SqlHelper.StrFilter(model.info) + "','" + SqlHelper.StrFilter(model.remark) + "',");
            sqlStr.Append("'" + model.create_time.ToString("yyyy-MM-dd HH:mm:ss") + "'," + model.looked + "," + model.type + ")");
            return sqlStr.ToString();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public bool Delete(string andWhere)
        {
            // An empty andWhere matches every row, so the whole table is deleted; the result is
            // true when any row was removed.
            return DbHelper.ExecuteSql("delete from " + currTableName + " where 1=1 " + andWhere) > 0;
        }

        /// <summary>
        /// 查询个数
        /// </summary>
        public int GetCount(string andWhere)
        {
            object obj = DbHelper.GetSingle("select count(1) from [" + currTableName + "] where 1=1 " + andWhere);
            // A null result counts as 0.
            return obj == null ? 0 : int.Parse(obj.ToString());
        }

        /// <summary>
        /// 分页获取数据列表(页码从0起)
        /// </summary>
        public DataTable GetList(int pageSize, int currPage, int recordCount, string colNames, string andWhere, string orderBy)
        {
            // Builds the full select from colNames and andWhere, then pages it through the other
            // overload.
            return GetList(pageSize, currPage, recordCount, "select " + colNames + " from " + currTableName + " where 1=1 " + andWhere, orderBy);
        }

        /// <summary>
        /// 分页获取完整查询语句的数据(页码从0起)
        /// </summary>
        public DataTable GetList(int pageSize, int currPage, int recordCount, string strSql, string orderBy)
        {
            // currPage starts at 0 here but is passed on one higher, so currPage 0 asks
            // SqlHelper.GetPagingString for page 1; recordCount is passed through unchanged.
            return DbHelper.GetDataTable(SqlHelper.GetPagingString(pageSize, currPage + 1, recordCount, strSql, orderBy));
        }
    }
}
