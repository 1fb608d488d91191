/*
 * Forwards data-label records and queries to one data-access object per instance, and offers two
 * static lookups that turn a key into a stored value. Condition arguments are raw text passed
 * through unchanged. The paged GetList counts rows with andWhere first, then hands that count, the
 * column list, the filter and the order to the page query.
 */
using System.Data;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 数据标签表(业务逻辑层)
    /// </summary>
    public class DataLabel
    {
        private readonly DAL.DataLabel dal = new DAL.DataLabel();
        #region 基本方法=================

        /// <summary>
        /// Static, so callers can get the table name without creating an instance.
        /// </summary>
        public static string GetTableName()
        {
            return DAL.DataLabel.currTableName;
        }

        public bool Add(DataLabelInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(DataLabelInfo model)
        {
            return dal.Update(model);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        public DataLabelInfo GetDataLabelInfo(int id)
        {
            return dal.GetDataLabelInfo(id);
        }


        public object GetSingle(string colName, string andWhereOrderBy)
        {
            return dal.GetSingle(colName, andWhereOrderBy);
        }
        public bool Exists(int id)
        {
            return dal.Exists(id);
        }
        public bool Exists(string andWhereOrderBy)
        {
            return dal.Exists(andWhereOrderBy);
        }
        public DataTable GetList(string andWhereOrderBy)
        {
            return dal.GetList(andWhereOrderBy);
        }
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            return dal.GetList(topCount, andWhereOrderBy);
        }
        public DataTable GetList(int pageSize, int currPageCount, string colNames, string andWhere, string orderBy, out int recordCount)
        {
            // The same andWhere is used for both the count and the page query, and the count is
            // also handed back through recordCount.
            recordCount = dal.GetCount(andWhere);
            return dal.GetList(pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }
        public int GetCount(string andWhereOrderBy)
        {
            return dal.GetCount(andWhereOrderBy);
        }
        #endregion

        /// <summary>
        /// Static pass-throughs, usable without an instance, that resolve a key to its value
        /// through the data layer.
        /// </summary>
        public static string GetSqlValue(string sqlkey)
        {
            return DAL.DataLabel.GetSqlValue(sqlkey);
        }

        public static string GetKeyValue(string strkey)
        {
            return DAL.DataLabel.GetKeyValue(strkey);
        }
    }
}
