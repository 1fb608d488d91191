/*
 * Passes add, delete, single-record and paged-list requests for UIntegralInfo records to one
 * shared data-access object, and builds a user filter only for the paged list.
 */
namespace QuareNor.App.UCenter.BLL
{
    using QuareNor.App.UCenter.DAL;
    using QuareNor.App.UCenter.Model;
    using System.Data;
    using System.Text;

    public class UIntegral
    {
        /// <summary>
        /// Created once and shared by every instance of this class.
        /// </summary>
        private static readonly QuareNor.App.UCenter.DAL.UIntegral dal = new QuareNor.App.UCenter.DAL.UIntegral();

        public bool Add(UIntegralInfo info)
        {
            return dal.Add(info);
        }

        public bool Delete(string andWhere)
        {
            return dal.Delete(andWhere);
        }

        public UIntegralInfo GetUIntegralInfo(int id)
        {
            return dal.GetUIntegralInfo(id);
        }

        /// <summary>
        /// A userId of zero or less leaves the filter empty; userId 7 gives " and [user_id]=7". The
        /// count and the page query both use that same filter, so recordCount matches the filtered
        /// list.
        /// </summary>
        public DataTable GetList(int pageSize, int currPage, int userId, out int recordCount)
        {
            StringBuilder andWhere = new StringBuilder();
            if (userId > 0)
            {
                andWhere.Append(" and [user_id]=" + userId.ToString());
            }
            recordCount = dal.GetCount(andWhere.ToString());
            return dal.GetList(pageSize, currPage, andWhere.ToString());
        }
    }
}
