/*
 * Forwards SMS template records to one per-instance data-access object. It offers reads by id or
 * from a name-value collection, column-list updates under a condition, and single-value, array,
 * existence, count and list queries. Condition and order arguments are raw text handed through
 * unchanged. The paged GetList counts with andWhere first, then passes that count to the page
 * query.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 短信发送模板(业务逻辑层)
    /// </summary>
    public class SmsTemplet
    {
        private readonly DAL.SmsTemplet dal = new DAL.SmsTemplet();
        #region 基本方法=================

        public bool Add(SmsTempletInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(SmsTempletInfo model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// Updates only the columns listed in fields, on the rows matching andWhere.
        /// </summary>
        public bool Update(List<Model_Field> fields, string andWhere)
        {
            return dal.Update(fields, andWhere);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        public SmsTempletInfo GetSmsTempletInfo(int id)
        {
            return dal.GetSmsTempletInfo(id);
        }
        /// <summary>
        /// Takes a name-value collection instead of an id; how its entries become template fields
        /// is decided in the data layer.
        /// </summary>
        public SmsTempletInfo GetSmsTempletInfo(NameValueCollection requests)
        {
            return dal.GetSmsTempletInfo(requests);
        }

        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            return dal.GetArray(colNames, andWhereOrderBy);
        }

        public object GetSingle(string colName, string andWhereOrderBy)
        {
            return dal.GetSingle(colName, andWhereOrderBy);
        }
        public bool Exists(int id)
        {
            return dal.Exists(id);
        }
        public bool Exists(string andWhere)
        {
            return dal.Exists(andWhere);
        }
        public DataTable GetList(string andWhereOrderBy)
        {
            return dal.GetList(andWhereOrderBy);
        }
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            return dal.GetList(topCount, andWhereOrderBy);
        }
        /// <summary>
        /// Here andWhere comes before colNames, the reverse of DataLabel.GetList, so positional
        /// callers must follow this signature.
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, string andWhere, string colNames, string orderBy, out int recordCount)
        {
            recordCount = dal.GetCount(andWhere);
            return dal.GetList(pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }
        public int GetCount(string andWhereOrderBy)
        {
            return dal.GetCount(andWhereOrderBy);
        }
        #endregion
    }
}
