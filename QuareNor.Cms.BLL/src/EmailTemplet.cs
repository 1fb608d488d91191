/*
 * Forwards e-mail template records to one data-access object created per instance. Add, update and
 * delete report the data layer's bool, and GetList returns every row with no filter.
 */
using System.Data;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// Email发送模板(业务逻辑层)
    /// </summary>
    public class EmailTemplet
    {
        private readonly DAL.EmailTemplet dal = new DAL.EmailTemplet();
        #region 基本方法=================

        /// <summary>
        /// Static, so the table name is available without an instance.
        /// </summary>
        public static string GetTableName()
        {
            return DAL.EmailTemplet.currTableName;
        }

        public EmailTempletInfo GetEmailTempletInfo(int id)
        {
            return dal.GetEmailTempletInfo(id);
        }
        public bool Add(EmailTempletInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(EmailTempletInfo model)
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
