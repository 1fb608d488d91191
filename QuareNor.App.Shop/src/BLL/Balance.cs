using QuareNor.App.Shop.DAL;

namespace QuareNor.App.Shop.BLL
{
    /// <summary>
    /// 余额管理
    /// </summary>
    public class Balance
    {
        /// <summary>
        /// One static data-access instance is shared by every Balance object.
        /// </summary>
        protected static readonly DAL.Balance idal = new DAL.Balance();

        /// <summary>
        /// 购物
        /// </summary>
        /// <param name="adminId">管理员标识</param>
        /// <param name="orderNo">订单号</param>
        /// <param name="money">订单金额</param>
        /// <param name="error">错误信息</param>
        /// <returns></returns>
        public bool PayForMoney(int adminId, string orderNo, double money, out string error)
        {
            // Success is the return value; on failure the reason comes back in error.
            return idal.PayForMoney(adminId, orderNo, money, out error);
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="adminId">管理员标识</param>
        /// <param name="orderNo">订单号</param>
        /// <param name="money">订单金额</param>
        /// <param name="error">错误信息</param>
        /// <returns></returns>
        public bool RefundForMoney(int adminId, string orderNo, double money, out string error)
        {
            // Takes the same arguments as payment; success and errors are reported the same way.
            return idal.RefundForMoney(adminId, orderNo, money, out error);
        }
    }
}
