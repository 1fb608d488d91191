/*
 * Forwards model field-search records to one per-instance data-access object. List, count and
 * existence checks are all scoped by a system model id, and list and count also take a condition
 * fragment passed through unchanged.
 */
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 模型字段搜索表(业务逻辑层)
    /// </summary>
    public class FieldSearch
    {
        private readonly DAL.FieldSearch dal = new DAL.FieldSearch();
        #region 基本方法=================

        public FieldSearchInfo GetFieldSearchInfo(int id)
        {
            return dal.GetFieldSearchInfo(id);
        }

        public bool Add(FieldSearchInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(FieldSearchInfo model)
        {
            return dal.Update(model);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        public System.Data.DataTable GetList(int sysModelId, string andWhere)
        {
            return dal.GetList(sysModelId, andWhere);
        }
        public int GetCount(int sysModelId, string andWhere)
        {
            return dal.GetCount(sysModelId, andWhere);
        }
        /// <summary>
        /// Takes a model id as well as a column name, so a column is checked only within that one
        /// model.
        /// </summary>
        public bool Exists(int sysModelId, string colName)
        {
            return dal.Exists(sysModelId, colName);
        }


        #endregion
    }
}
