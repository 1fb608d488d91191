/*
 * Checks an Alipay notice against a configured online payment method and replies only "success" or
 * "fail". It loads the Payonline row named by the posted payonline_id and asks the notify-query
 * address whether the notice is genuine. It then rebuilds the MD5 signature from the posted fields
 * and the stored key and compares it with the posted sign. Both checks must pass for "success";
 * anything else, including any exception, gives "fail". No order is updated here.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.App.Payment.BLL;
using QuareNor.App.Payment.Model;
using System.Text;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Collections.Specialized;
using System.Threading;

namespace QuareNor.App.Payment.Web
{
    public class ReturnPage_Buy_Alipay : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                Payonline bll = new Payonline();
                PayonlineInfo payInfo = bll.GetPayonlineInfo(int.Parse(Request.Form["payonline_id"]));
                string arr_str = payInfo.arr_str;
                // arr_str holds comma-separated settings, with element 0 the payment type and
                // element 1 the partner id; fewer than two elements throws and ends in "fail".
                string[] arr = arr_str.Split(',');
                // The method's account serves as the seller email, and its password as the signing
                // key.
                string seller_email = payInfo.account;
                string payment_type = arr[0];
                string partner = arr[1];
                string key = payInfo.password;
                //支付宝交易号
                string notify_id = Request.Form["notify_id"];

                string veryfy_url = "http://notify.alipay.com/trade/notify_query.do?";
                // The query service must answer with exactly "true". Get_Http returns error text
                // on failure, so that comparison fails, and the call waits up to 120000 ms.
                veryfy_url = veryfy_url + "&partner=" + HttpUtility.UrlEncode(partner) + "&notify_id=" + HttpUtility.UrlEncode(notify_id) + "&seller_email=" + HttpUtility.UrlEncode(seller_email) + "&payment_type=" + HttpUtility.UrlEncode(payment_type);
                //请求验证
                bool isReqGetSucc = Get_Http(veryfy_url, 120000)=="true";

                //获取所有Form返回值放入数组
                NameValueCollection coll = Request.Form;
                String[] requestItem = coll.AllKeys;

                //排序
                requestItem = BubbleSort(requestItem);

                //组合加密字符串
                string signStr = "";
                for (int i = 0; i < requestItem.Length; i++)
                {
                    // Empty values, sign and sign_type are left out and the rest are joined in
                    // sorted order. For example, a=1, b=2, c="" and sign=x with key K give
                    // "a=1&b=2K" before hashing.
                    if (Request.Form[requestItem[i]] == "" || requestItem[i] == "sign" || requestItem[i] == "sign_type")
                        continue;

                    if (signStr != "")
                        signStr += "&";
                    signStr += requestItem[i] + "=" + Request.Form[requestItem[i]];
                }
                //上述代码具有通用性
                signStr += key;
                string sign = GetMD5(signStr);

                string returnSign = Request.Form["sign"];

                //判断是否验证成功
                if (sign == returnSign && isReqGetSucc)
                {
                    Response.Write("success");
                }
                else if (isReqGetSucc == false)
                {
                    Response.Write("fail");
                }
                else if (sign != returnSign)
                {
                    Response.Write("fail");
                }
            }
            catch
            {
                Response.Write("fail");
            }
        }
        /// <summary>
        /// 计算md5值的函数
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string GetMD5(string s)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] t = md5.ComputeHash(System.Text.Encoding.GetEncoding("utf-8").GetBytes(s));
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < t.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so 10 gives "0a" and the result is
                // always 32 characters long.
                sb.Append(t[i].ToString("x").PadLeft(2, '0'));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 冒泡排序
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static string[] BubbleSort(string[] r)
        {
            // Sorts in place by ordinal comparison, so uppercase names come before lowercase ones.
            // Each pass walks from the end down to i and moves the smallest remaining name to
            // position i. The flag records whether any swap happened, and a pass with no swap
            // stops the loop. For ["b","a","c"], the first pass swaps a and b, and the second pass
            // makes no swap and ends.
            for (int i = 0; i < r.Length; i++)
            {
                bool sorted = false;
                for (int j = r.Length - 2; j >= i; j--)
                {
                    if (string.CompareOrdinal(r[j + 1], r[j]) < 0)
                    {
                        string temp = r[j + 1];
                        r[j + 1] = r[j];
                        r[j] = temp;
                        sorted = true;
                    }
                }
                if (!sorted) break;
            }
            return r;
        }

        public string Get_Http(string a_strUrl, int timeout)
        {
            string strResult;
            try
            {
                HttpWebRequest hwReq = (HttpWebRequest)WebRequest.Create(a_strUrl);
                hwReq.Timeout = timeout;
                HttpWebResponse hwRes = (HttpWebResponse)hwReq.GetResponse();
                Stream myStream = hwRes.GetResponseStream();
                StreamReader sr = new StreamReader(myStream, Encoding.Default);
                StringBuilder strBuilder = new StringBuilder();
                // Lines are read with the system default encoding and joined with no separator, so
                // a multi-line reply becomes one string.
                while (-1 != sr.Peek())
                {
                    strBuilder.Append(sr.ReadLine());
                }

                strResult = strBuilder.ToString();
            }
            catch (Exception exp)
            {
                // Any failure, a timeout included, returns this prefixed message instead of
                // throwing.
                strResult = "错误：" + exp.Message;
            }
            return strResult;
        }
    }
}
