/*
 * Passes recharge-record operations straight to the data-access Incharge class.
 */
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Payment.BLL
{
    /// <summary>
    /// 会员充值
    /// </summary>
    public class Incharge
    {
        private readonly QuareNor.App.Payment.DAL.Incharge dal = new QuareNor.App.Payment.DAL.Incharge();

        public bool Add(InchargeInfo model)
        {
            return dal.Add(model);
        }

        public static InchargeInfo GetInchargeInfo(string no)
        {
            return QuareNor.App.Payment.DAL.Incharge.GetInchargeInfo(no);
        }

        /// <summary>
        /// 充值到账(已到账的返回真且不再加款)
        /// </summary>
        public bool PayFor(int adminId, string no, out string msg)
        {
            // msg is empty on success; otherwise it holds the reason, and it is also set when an
            // already credited record returns true.
            return dal.PayFor(adminId, no, out msg);
        }
    }
}
