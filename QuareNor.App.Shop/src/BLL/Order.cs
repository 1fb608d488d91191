/*
 * Business-layer facade for shop orders: almost every method passes its arguments straight to one
 * shared DAL.Order and returns its result, including any out error text. The two GetOrderInfo
 * overloads call static DAL.Order methods instead. GetCount and GetDownList take integer filters,
 * where -1 means no restriction, and turn them into a string of " and ..." conditions before
 * handing it down. GetCount(string) and GetList take that condition text ready-made from the
 * caller, as the admin order list page does.
 */
using System.Data;
using System.Text;
using QuareNor.App.Shop.DAL;
using QuareNor.App.Shop.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.App.Shop.BLL
{
	/// <summary>
	/// 业务逻辑
	/// </summary>
	public class Order
    {
        /// <summary>
        /// Static and readonly, so one DAL.Order is created when this class is first used and every
        /// BLL.Order instance shares it, such as the one each order list page creates.
        /// </summary>
        private readonly static DAL.Order dal = new DAL.Order();

        /// <summary>
        /// 检测订单是否属于该用户
        /// </summary>
        public bool Exists(int orderId, int userId)
        {
            return dal.Exists(orderId, userId);
        }

        /// <summary>
        /// 获取各订单状态数量
        /// </summary>
        public string[] GetOrderStateCount(params string[] andWhere)
        {
            return dal.GetOrderStateCount(andWhere);
        }

        /// <summary>
        /// 根据订单编号获得订单信息
        /// </summary>
        /// <param name="id">编号</param>
        public OrderInfo GetOrderInfo(int id)
        {
            // Calls a static DAL.Order method rather than the shared dal instance; the string
            // overload below does the same.
            return DAL.Order.GetOrderInfo(id);
        }

        /// <summary>
        /// 根据订单号获得订单信息
        /// </summary>
        /// <param name="no">订单号</param>
        public OrderInfo GetOrderInfo(string no)
        {
            return DAL.Order.GetOrderInfo(no);
        }

        /// <summary>
        /// 获取订单ID
        /// </summary>
        public int GetOrderId(string no)
        {
            return dal.GetOrderId(no);
        }

        /// <summary>
        /// 获取订单编号
        /// </summary>
        public string GetOrderNo(int id)
        {
            return dal.GetOrderNo(id);
        }

        /// <summary>
        /// 生成订单
        /// </summary>
        public bool Create(OrderInfo model)
        {
            return dal.Create(model);
        }

        /// <summary>
        /// 退货处理
        /// </summary>
        public bool EntryRefund(int id, int userId, out string error)
        {
            // The result and the error text both come unchanged from the data layer; SendGoods,
            // Finished, Disabled and Delete pass through the same way.
            return dal.EntryRefund(id, userId, out error);
        }

        /// <summary>
        /// 修改配送费用
        /// </summary>
        public bool ModifyFare(int id, double appFare, bool addOption, string fareText)
        {
            return dal.ModifyFare(id, appFare, addOption, fareText);
        }

        /// <summary>
        /// 修改配送说明
        /// </summary>
        public bool ModifyFareText(int id, string fareText)
        {
            return dal.ModifyFareText(id, fareText);
        }

        /// <summary>
        /// 发货操作
        /// </summary>
        public bool SendGoods(int id, string deliveryName, string deliveryNo, out string error)
        {
            return dal.SendGoods(id, deliveryName, deliveryNo, out error);
        }

        /// <summary>
        /// 订单确认完成
        /// </summary>
        public bool Finished(int id, out string error)
        {
            return dal.Finished(id, out error);
        }

        /// <summary>
        /// 订单取消
        /// </summary>
        public bool Disabled(int id, out string error)
        {
            return dal.Disabled(id, out error);
        }

        /// <summary>
        /// 删除订单
        /// </summary>
        public bool Delete(int id, out string error)
        {
            return dal.Delete(id, out error);
        }

        /// <summary>
        /// 返回个数
        /// </summary>
        /// <param name="state">0：未付款 1：已付款 2：已发货 3:已完成 4：退款中 5：已作废</param>
        /// <param name="paymentId">支付方式,-1不限制</param>
        /// <param name="deliveryId">配送方式,-1不限制</param>
        /// <param name="sOnline">支付方式</param>
        /// <param name="eDays">截止到天数，request[eDays]</param>
        /// <returns></returns>
        public int GetCount(int state, int paymentId, int deliveryId, int sOnline, int eDays)
        {
            // A filter left at -1 adds nothing, and any other value adds one equality test, in a
            // fixed order. Example: state 1, paymentId -1, deliveryId 3, sOnline -1, eDays 0 gives
            // " and [state]=1 and delivery_id=3".
            StringBuilder strTemp = new StringBuilder();
            if (state != -1)
            {
                strTemp.Append(" and [state]=" + state);
            }
            if (paymentId != -1)
            {
                strTemp.Append(" and payonline_id=" + paymentId);
            }
            if (deliveryId != -1)
            {
                strTemp.Append(" and delivery_id=" + deliveryId);
            }
            if (sOnline != -1)
            {
                strTemp.Append(" and [online]=" + sOnline);
            }
            // eDays counts orders created within that many days.
            if (eDays > 0)
            {
                // SiteConfig.IsAccess chooses between Access syntax,
                // datediff('d',create_time,Now()), and SQL Server syntax,
                // datediff(day,create_time,getdate()). Both count whole days from creation to now.
                // Example: eDays 7 appends "<=7", so orders up to seven days old match; an eDays
                // of zero or less adds no date test.
                strTemp.Append(SiteConfig.IsAccess ? " and datediff('d',create_time,Now())<=" : " and datediff(day,create_time,getdate())<=");
                strTemp.Append(eDays);
            }
            return dal.GetCount(strTemp.ToString());
        }

        /// <summary>
        /// 返回个数
        /// </summary>
        /// <param name="andWhereOrderBy">字串</param>
        /// <returns></returns>
        public int GetCount(string andWhereOrderBy)
        {
            // The text goes down unchanged, so it must already be condition text in the form the
            // data layer expects.
            return dal.GetCount(andWhereOrderBy);
        }

        /// <summary>
        /// 根据自定义SQL返回结果
        /// </summary>
        /// <param name="topCount">查询top数量</param>
        /// <param name="state">0：未付款 1：已付款 2：已发货 3:已完成 4：退款中 5：已作废</param>
        /// <param name="paymentId">支付方式,-1不限制</param>
        /// <param name="deliveryId">配送方式,-1不限制</param>
        /// <param name="sOnline">支付方式</param>
        /// <param name="eDays">截止到天数，request[eDays]</param>
        /// <returns>DataTable</returns>
        public DataTable GetDownList(int topCount, int state, int paymentId, int deliveryId, int sOnline, int eDays)
        {
            // Builds the same four -1 filters as GetCount but no date test; eDays and topCount go
            // to the data layer as separate arguments.
            StringBuilder strTemp = new StringBuilder();
            if (state != -1)
            {
                strTemp.Append(" and [state]=" + state);
            }
            if (paymentId != -1)
            {
                strTemp.Append(" and payonline_id=" + paymentId);
            }
            if (deliveryId != -1)
            {
                strTemp.Append(" and delivery_id=" + deliveryId);
            }
            if (sOnline != -1)
            {
                strTemp.Append(" and [online]=" + sOnline);
            }

            return dal.GetDownList(topCount, eDays, strTemp.ToString());
        }

        /// <summary>
        /// 查询分类列表：订单列表
        /// </summary>
        /// <param name="andWhere">and条件</param>
        /// <param name="currPage">当前页数，0为不分页</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="recordCount">总数量</param>
        public DataTable GetList(int pageSize, int currPage, string andWhere, out int recordCount)
        {
            // The sort is fixed to "id desc", so the highest order ids come first; the data layer
            // fills recordCount.
            return dal.GetUDataList(pageSize, currPage, andWhere, "id desc", out recordCount);
        }
    }
}
