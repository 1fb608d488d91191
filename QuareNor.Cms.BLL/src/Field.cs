/*
 * Passes model-field records and lookups to the data layer, with each query scoped by a system
 * model id plus an optional condition fragment. Every member forwards unchanged. Only GetList
 * calls a static data-layer method, so it uses no per-instance state.
 */
using System.Data;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 模块字段表(业务逻辑层)
    /// </summary>
    public class Field
    {
        private readonly DAL.Field dal = new DAL.Field();
        #region 基本方法=================

        public FieldInfo GetFieldInfo(int id)
        {
            return dal.GetFieldInfo(id);
        }
        public string[] GetFieldArr(int sysModelId, string colName)
        {
            return dal.GetFieldArr(sysModelId, colName);
        }
        public bool Add(FieldInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(FieldInfo model)
        {
            return dal.Update(model);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        public DataTable GetList(int sysModelId, string andWhere)
        {
            return DAL.Field.GetList(sysModelId, andWhere);
        }
        public DataTable GetBindList(int sysModelId)
        {
            return dal.GetBindList(sysModelId);
        }
        public int GetCount(int sysModelId, string andWhere)
        {
            return dal.GetCount(sysModelId, andWhere);
        }
        /// <summary>
        /// Exists and ExistsField both take a model id and a column name but call different
        /// data-layer checks, so the caller's choice between them matters.
        /// </summary>
        public bool Exists(int sysModelId, string colName)
        {
            return dal.Exists(sysModelId, colName);
        }
        public bool ExistsField(int sysModelId, string colName)
        {
            return dal.ExistsField(sysModelId, colName);
        }




        #endregion
    }
}
