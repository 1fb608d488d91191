/*
 * Business layer for flow records that turns user and type filters into SQL condition fragments.
 * Each fragment begins with " and " and is passed to the data-layer Flow together with paging
 * arguments. Single-record lookups and insert SQL are forwarded unchanged to the data layer's
 * static methods.
 */
using System.Data;
using System.Text;

using QuareNor.App.Payment.DAL;
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Payment.BLL
{
    /// <summary>
    /// 流水表										 
    /// </summary>
    public class Flow
    {
        /// <summary>
        /// Only the paged list methods use this instance; the static members call the data layer's
        /// static methods directly.
        /// </summary>
        private readonly QuareNor.App.Payment.DAL.Flow dal = new QuareNor.App.Payment.DAL.Flow();
        #region 构造函数
        public Flow() { }
        #endregion

        #region GetAddSql
        public static string GetAddSql(FlowInfo model)
        {
            return QuareNor.App.Payment.DAL.Flow.GetAddSql(model);
        }
        #endregion

        #region 获得数据列表
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int userId, string orderBy, out int recordCount)
        {
            StringBuilder strWhere = new StringBuilder();
            // A userId of zero or less adds no user filter. For example, 5 gives " and
            // [user_id]=5".
            if (userId > 0)
            {
                strWhere.Append(" and [user_id]=" + userId.ToString());
            }
            // The total is counted first with the same condition and then passed into the list
            // query for paging.
            recordCount = dal.GetCount(strWhere.ToString());
            return dal.GetList(pageSize, currPageCount, recordCount, "*", strWhere.ToString(), orderBy);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetUDataList(int pageSize, int currPageCount, int userId, int flowType, string orderBy, out int recordCount)
        {
            StringBuilder strWhere = new StringBuilder();
            if (userId > 0)
            {
                strWhere.Append(" and [user_id]=" + userId.ToString());
            }
            // A negative flowType, such as the -1 default used by callers, means all types, while
            // 0 is a real filter value.
            if (flowType >= 0)
            {
                strWhere.Append(" and [type]=" + flowType.ToString());
            }
            // Here the data layer fills recordCount itself, unlike GetList, which counts first.
            return dal.GetUDataList(pageSize, currPageCount, strWhere.ToString(), orderBy, out recordCount);
        }
        #endregion

        #region 得到一个对象实体
        public static FlowInfo GetFlowInfo(int id)
        {
            return QuareNor.App.Payment.DAL.Flow.GetFlowInfo(id);
        }

        public static FlowInfo GetFlowInfo(string no)
        {
            return QuareNor.App.Payment.DAL.Flow.GetFlowInfo(no);
        }
        #endregion

    }
}
