/*
 * Forwards friend-link category records to one data-access object per instance and returns its
 * results unchanged. GetList takes no filter.
 */
using System.Data;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 友情连接类别表(业务逻辑层)
    /// </summary>
    public class FriendLinkClass
    {
        private readonly DAL.FriendLinkClass dal = new DAL.FriendLinkClass();
        #region 基本方法=================

        /// <summary>
        /// Static, so the category table name can be read without creating an instance.
        /// </summary>
        public static string GetTableName()
        {
            return DAL.FriendLinkClass.currTableName;
        }

        public FriendLinkClassInfo GetFriendLinkClassInfo(int id)
        {
            return dal.GetFriendLinkClassInfo(id);
        }

        public bool Add(FriendLinkClassInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(FriendLinkClassInfo model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// Deleting a category here does not call FriendLink.DeleteByClassId, so removing its links
        /// is a separate call.
        /// </summary>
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
