/*
 * Passes ad-category reads and writes straight to one data-access object created with each
 * instance, adding no checks of its own, so every result, including false, comes back unchanged
 * from that layer.
 */
using System.Data;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 广告类别表(业务逻辑层)
    /// </summary>
    public class AdClass
    {
        private readonly DAL.AdClass dal = new DAL.AdClass();
        #region 基本方法=================

        /// <summary>
        /// Static, so the table name can be read without creating an instance.
        /// </summary>
        public static string GetTableName()
        {
            return DAL.AdClass.currTableName;
        }

        public AdClassInfo GetAdClassInfo(int id)
        {
            return dal.GetAdClassInfo(id);
        }

        public bool Add(AdClassInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(AdClassInfo model)
        {
            return dal.Update(model);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        public DataTable GetList()
        {
            return dal.GetList();
        }
        #endregion
    }
}
