/*
 * Order status codes 0 to 5, running from unpaid through paid, shipped and completed to refunding
 * and voided.
 */
namespace QuareNor.App.Shop
{
    /// <summary>
    /// 订单状态
    /// </summary>
    public enum Type_OStatus
    {
        NotPay = 0,         //未付款
        YetPay = 1,         //已付款
        Returned = 2,       //已发货
        Confirm = 3,        //已完成
        ApplyforRefund = 4, //退款中
        Disabled = 5        //已作废
    }
}
