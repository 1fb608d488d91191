/*
 * Reads and writes delivery-method rows in the shp_delivery table. Add and Update send each
 * DeliveryInfo field as a named DbParameter made by ParamHelper. Delete, the single-column lookups
 * and the list and count queries instead build SQL text by concatenating an id or a caller's
 * condition string. GetDeliveryInfo reads at most one row through the private GetReader and maps
 * it onto a DeliveryInfo, returning null when none matches. The SetDelivery page combines it with
 * GetMaxId, Add, Update and Delete.
 */
using System;
using System.Data;
using System.Text;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.App.Shop.Model;
using System.Data.Common;

namespace QuareNor.App.Shop.DAL
{
    /// <summary>
    /// 数据访问类:Delivery
    /// </summary>
    public class Delivery
    {
        /// <summary>
        /// Every query in this class reads this name; it is internal and not readonly, so other
        /// code in the assembly can read or reassign it.
        /// </summary>
        internal static string currTableName = "shp_delivery";

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(DeliveryInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ");
            strSql.Append(currTableName);
            // The id column is written explicitly, so the caller must supply a new id; SetDelivery
            // proposes GetMaxId() + 1.
            strSql.Append("([id],[key],[name],[fare],[enable],[description],arr_str)");
            strSql.Append(" values (");
            strSql.Append("@id,@key,@name,@fare,@enable,@description,@arr_str)");

            // enable is stored as 1 or 0; GetDeliveryInfo turns it back into true only when the
            // stored text is exactly "1".
            DbParameter[] parameters = {
					ParamHelper.MakeParam("@id",model.id),
					ParamHelper.MakeParam("@key",model.key),
					ParamHelper.MakeParam("@name",model.name),
					ParamHelper.MakeParam("@fare",model.fare),
					ParamHelper.MakeParam("@enable",model.enable?1:0),
					ParamHelper.MakeParam("@description",model.description),
					ParamHelper.MakeParam("@arr_str",model.arr_str)};

            int rows = DbHelper.ExecuteSql(strSql.ToString(), parameters);
            return rows > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(DeliveryInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ");
            strSql.Append(currTableName);
            strSql.Append(" set ");
            strSql.Append("[key]=@key,");
            strSql.Append("[name]=@name,");
            strSql.Append("[fare]=@fare,");
            strSql.Append("[enable]=@enable,");
            strSql.Append("[description]=@description,");
            strSql.Append("arr_str=@arr_str");
            // The row is matched by id, and the id itself is not changed.
            strSql.Append(" where [id]=@id ");

            // @id is last in the array, matching its place in the SQL text; keep that order when
            // adding columns, since some providers bind parameters by position.
            DbParameter[] parameters = {
					ParamHelper.MakeParam("@key",model.key),
					ParamHelper.MakeParam("@name",model.name),
					ParamHelper.MakeParam("@fare",model.fare),
					ParamHelper.MakeParam("@enable",model.enable?1:0),
					ParamHelper.MakeParam("@description",model.description),
					ParamHelper.MakeParam("@arr_str",model.arr_str),
					ParamHelper.MakeParam("@id",model.id)};

            int rows = DbHelper.ExecuteSql(strSql.ToString(), parameters);
            return rows > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [" + currTableName + "] ");
            strSql.Append(" where id=" + id);

            int rows = DbHelper.ExecuteSql(strSql.ToString());
            return rows > 0;
        }

        #region 基本方法==========================
        /// <summary>
        /// 根据SQL返回DataReader
        /// </summary>
        /// <param name="topCount">查询top数</param>
        /// <param name="colNames">列名</param>
        /// <param name="andWhere">and条件</param>
        private static IDataReader GetReader(int topCount, string colNames, string andWhere)
        {
            // A topCount of -1 leaves out the TOP clause, and "where 1=1" lets every condition
            // begin with " and". Example: topCount 1 with andWhere " and id=5" gives "select top 1
            // <colNames> from shp_delivery where 1=1  and id=5".
            string strSql = "select " + (topCount == -1 ? "" : "top " + topCount) + " " + colNames + " from " + currTableName + " where 1=1 " + andWhere;
            return DbHelper.ExecuteReader(strSql);
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="andWhereOrderBy">and条件</param>
        public DataTable GetList(string andWhereOrderBy)
        {
            // andWhereOrderBy follows "where 1=1", so it may hold " and" conditions followed by an
            // ORDER BY.
            string strSql = string.Format("select * from [" + currTableName + "] where 1=1 {0}", andWhereOrderBy);
            DataTable dt = DbHelper.GetDataTable(strSql);
            return dt;
        }

        /// <summary>
        /// 查询个数
        /// </summary>
        /// <param name="andWhereOrderBy">and条件</param>
        public int GetCount(string andWhereOrderBy)
        {
            string strSql = "select count(1) from [" + currTableName + "] where 1=1 " + andWhereOrderBy;
            object obj = DbHelper.GetSingle(strSql);
            // A null result from GetSingle counts as 0.
            return obj == null ? 0 : int.Parse(obj.ToString());
        }
        /// <summary>
        /// 取得最大ID
        /// </summary>
        public static int GetMaxId()
        {
            StringBuilder strSql = new StringBuilder();
            // SetDelivery.BindData adds 1 to this value to suggest the id for a new row.
            strSql.Append("select top 1 max(id) from " + currTableName);

            object obj = DbHelper.GetSingle(strSql.ToString());
            return obj == null ? 0 : int.Parse(obj.ToString());
        }


        /// <summary>
        /// 取得列表指定数据
        /// </summary>
        public static string GetName(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [name] from " + currTableName);
            strSql.Append(" where id=" + id);
            // Convert.ToString gives an empty string for null, so a missing result comes back as
            // ""; GetKey below works the same way.
            return Convert.ToString(DbHelper.GetSingle(strSql.ToString()));
        }

        /// <summary>
        /// 取得列表指定数据
        /// </summary>
        public static string GetKey(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [key] from " + currTableName);
            strSql.Append(" where id=" + id);
            return Convert.ToString(DbHelper.GetSingle(strSql.ToString()));
        }

        /// <summary>
        /// 取得列表指定数据
        /// </summary>
        public static double GetFare(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [fare] from " + currTableName);
            strSql.Append(" where id=" + id);
            return Convert.ToDouble(DbHelper.GetSingle(strSql.ToString()));
        }
        #endregion

        #region 扩展方法==========================

        /// <summary>
        /// 根据编号获得信息
        /// </summary>
        public DeliveryInfo GetDeliveryInfo(int id)
        {
            DeliveryInfo entity = new DeliveryInfo();
            bool hasRecord = false;
            // Asks for at most one row with this id and names the columns mapped below.
            IDataReader idr = GetReader(1, "[id], [key], [name], [fare], [enable], [description], arr_str", " and id=" + id);
            if (idr != null)
            {
                if (idr.Read())
                {
                    // An empty id or fare is skipped rather than parsed, so that field keeps the
                    // value a new DeliveryInfo starts with.
                    if (idr["id"].ToString() != "")
                    {
                        entity.id = int.Parse(idr["id"].ToString());
                    }
                    entity.key = idr["key"].ToString();
                    entity.name = idr["name"].ToString();
                    if (idr["fare"].ToString() != "")
                    {
                        entity.fare = double.Parse(idr["fare"].ToString());
                    }
                    entity.enable = idr["enable"].ToString() == "1";
                    entity.description = idr["description"].ToString();
                    entity.arr_str = idr["arr_str"].ToString();
                    hasRecord = true;
                }
                // The reader is closed after the single Read, whether or not a row was found.
                idr.Close();
            }
            // Null tells callers the id matched no row; SetDelivery.BindData checks for it before
            // filling the form.
            return hasRecord ? entity : null;
        }
        #endregion
    }
}
