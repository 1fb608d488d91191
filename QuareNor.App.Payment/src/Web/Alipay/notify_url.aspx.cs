/*
 * Handles the asynchronous payment notice that Alipay posts. The posted form fields are gathered
 * into a key-sorted dictionary and passed, with notify_id and sign, to Notify.Verify. Only a
 * verified notice with a finished or successful trade status marks the matching recharge order as
 * paid, through Incharge.PayFor. The page answers with one plain-text word or message: "success"
 * once a verified notice is handled, "fail" on failed verification or an amount mismatch, or
 * PayFor's own message when PayFor fails.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Specialized;

using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.App.Payment.Alipay;
using QuareNor.App.Payment.BLL;
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Payment.Web.Alipay
{
    /// <summary>
    /// 支付宝异步通知（接口类）
    /// </summary>
    public partial class notify_url : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SortedDictionary<string, string> sPara = GetRequestPost();

            // A request with no form fields at all gets a message and is never verified.
            if (sPara.Count > 0)//判断是否有带返回参数
            {
                Notify aliNotify = new Notify();
                bool verifyResult = aliNotify.Verify(sPara, DataHelper.GetFormString("notify_id"), DataHelper.GetFormString("sign"));

                if (verifyResult)//验证成功
                {
                    //商户订单号
                    string out_trade_no = DataHelper.GetRequest("out_trade_no");
                    //支付宝交易号
                    string trade_no = DataHelper.GetRequest("trade_no");
                    //交易状态
                    string trade_status = DataHelper.GetRequest("trade_status");

                    bool bPayed = false;
                    // TRADE_FINISHED and TRADE_SUCCESS both count as paid; any other status is
                    // answered with "success" without touching the order.
                    if (DataHelper.GetRequest("trade_status") == "TRADE_FINISHED")
                    {
                        bPayed = true;
                    }
                    else if (DataHelper.GetRequest("trade_status") == "TRADE_SUCCESS")
                    {
                        bPayed = true;
                    }

                    if (bPayed)//已支付
                    {
                        string pay_order_no = DataHelper.GetRequest("out_trade_no");
                        string pay_amount = DataHelper.GetRequest("total_fee");

                        InchargeInfo inModel = Incharge.GetInchargeInfo(pay_order_no);
                        // An order number with no recharge record skips payment, but it is still
                        // logged and answered with "success".
                        if (inModel != null)
                        {
                            // A total_fee that is not a number counts as 0. An order is refused
                            // only when it asks for more than was paid: money 100 with total_fee
                            // "99.5" gives "fail", while a payment of 100.5 passes.
                            double amount = Utils.IsDouble(pay_amount) ? double.Parse(pay_amount) : 0;
                            if (inModel.money > amount)
                            {
                                Response.Write("fail");//订单金额和支付金额不相符
                                return;
                            }

                            string msg = "";
                            bool result = new Incharge().PayFor(0, pay_order_no, out msg);
                            if (!result)
                            {
                                Response.Write(msg);
                                return;
                            }
                        }
                        SysManager.LogErrorWriteln(this.GetType(), pay_order_no + " -- " + pay_amount);
                    }

                    Response.Write("success");
                }
                else//验证失败
                {
                    Response.Write("fail");
                }
            }
            else
            {
                Response.Write("无通知参数");
            }
        }

        /// <summary>
        /// 获取支付宝POST过来通知消息，并以“参数名=参数值”的形式组成数组
        /// </summary>
        /// <returns>request回来的信息组成的数组</returns>
        public SortedDictionary<string, string> GetRequestPost()
        {
            int i = 0;
            // Keys are kept sorted by the default string comparer; a field name repeated in the
            // form appears once, with its values joined by commas as Request.Form returns them.
            SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
            NameValueCollection coll;
            //Load Form variables into NameValueCollection variable.
            coll = Request.Form;

            // Get names of all forms into a string array.
            string[] requestarr = coll.AllKeys;

            for (i = 0; i < requestarr.Length; i++)
            {
                sArray.Add(requestarr[i], Request.Form[requestarr[i]]);
            }

            return sArray;
        }
    }
}
