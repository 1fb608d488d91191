/*
 * Exposes coupon records to pages as a thin layer over one data-access object: each method
 * forwards its arguments to the data call of the same name and returns that result unchanged. The
 * two paged list overloads are the only ones with steps of their own. They count the matching rows
 * first, hand that count back through the out parameter, and then pass it into the paged query
 * together with page size, page number, columns, filter and order.
 */
using System.Data;
using QuareNor.Cms.BLL;
using QuareNor.Common;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Custom;

namespace QuareNor.App.Shop.BLL
{
    ///<summary>
    /// 优惠券业务逻辑
    ///</summary>
    public class Coupon
    {
        /// <summary>
        /// One data-access instance per Coupon object, and every method here goes through it.
        /// </summary>
        private readonly DAL.Coupon dal = new DAL.Coupon();

        ///<summary>
        /// 增加一条数据
        ///</summary>
        public bool Add(Model.CouponInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 修改一条数据
        /// </summary>
        public bool Update(Model.CouponInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.CouponInfo GetCouponInfo(int id)
        {
            return dal.GetCouponInfo(id);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.CouponInfo GetCouponInfo(string no)
        {
            return dal.GetCouponInfo(no);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string andWhere)
        {
            return dal.Exists(andWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(string andWhere)
        {
            return dal.GetList(andWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(int topCount, int currPageCount, string andWhere, out int recordCount)
        {
            // The count is taken before the page is read, and the same filter string feeds both
            // calls. This overload selects all columns and sorts by id descending.
            recordCount = dal.GetCount(andWhere.ToString());
            return dal.GetList(topCount, currPageCount, recordCount, "*", andWhere, "id desc");
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(int topCount, int currPageCount, string colNames, string andWhere, string orderBy, out int recordCount)
        {
            // Same two steps as above, but with caller-chosen columns and order.
            recordCount = dal.GetCount(andWhere.ToString());
            return dal.GetList(topCount, currPageCount, recordCount, colNames, andWhere, orderBy);
        }

        /// <summary>
        /// 获得数据数量
        /// </summary>
        public int GetCount(string andWhereOrderBy)
        {
            return dal.GetCount(andWhereOrderBy);
        }
    }
}
