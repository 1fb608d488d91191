/*
 * Exposes payment-method records through the data-access Payonline class: instance methods list
 * and edit records, and static methods give the highest id and a method's name.
 */
using System.Data;
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Payment.BLL
{
    /// <summary>
    /// 支付方式
    /// </summary>
    public class Payonline
    {
        private readonly QuareNor.App.Payment.DAL.Payonline dal = new QuareNor.App.Payment.DAL.Payonline();

        public PayonlineInfo GetPayonlineInfo(int id)
        {
            return dal.GetPayonlineInfo(id);
        }

        /// <summary>
        /// Callers pass a condition fragment that starts with "and", as Notify does with " and
        /// [key]='alipay'".
        /// </summary>
        public DataTable GetList(string andWhereOrderBy)
        {
            return dal.GetList(andWhereOrderBy);
        }

        public bool Add(PayonlineInfo model)
        {
            return dal.Add(model);
        }

        public bool Update(PayonlineInfo model)
        {
            return dal.Update(model);
        }

        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        public static int GetMaxId()
        {
            return QuareNor.App.Payment.DAL.Payonline.GetMaxId();
        }

        /// <summary>
        /// 支付方式名称(不存在为空)
        /// </summary>
        public static string GetName(int id)
        {
            return QuareNor.App.Payment.DAL.Payonline.GetName(id);
        }
    }
}
