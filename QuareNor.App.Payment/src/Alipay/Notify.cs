/*
 * Checks Alipay payment notifications in two steps: an MD5 signature over the notification
 * parameters, signed with the key of the payment method whose key is "alipay", and a query to the
 * gateway confirming that it issued the notify_id. The constructor loads the partner and the key
 * from the database for each new instance. Verify builds the signed string and passes only when
 * both checks succeed.
 */
using System.IO;
using System.Net;
using System.Web;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using QuareNor.App.Payment.BLL;

namespace QuareNor.App.Payment.Alipay
{
    /// <summary>
    /// 支付宝通知验证：MD5签名(支付方式alipay的密钥)，并向网关查询notify_id
    /// </summary>
    public class Notify
    {
        /// <summary>
        /// Stays empty when no alipay payment method is configured or its arr_str has fewer than
        /// two items.
        /// </summary>
        private string partner = "";
        private string key = "";
        private string input_charset = "utf-8";

        /// <summary>
        /// 合作者身份与密钥取自标识为alipay的支付方式：password为密钥，arr_str为"payment_type,partner"
        /// </summary>
        public Notify()
        {
            DataTable dt = new Payonline().GetList(" and [key]='alipay'");
            if (dt.Rows.Count > 0)
            {
                key = dt.Rows[0]["password"].ToString();
                string[] arr = dt.Rows[0]["arr_str"].ToString().Split(',');
                // The second comma-separated item is the partner: "a,b" gives "b", while a value
                // without a comma gives "".
                partner = arr.Length > 1 ? arr[1] : "";
            }
        }

        /// <summary>
        /// 验证通知：除sign、sign_type及空值外的参数按名排序以&amp;连接后签名，且网关确认notify_id
        /// </summary>
        public bool Verify(SortedDictionary<string, string> inputPara, string notifyId, string sign)
        {
            StringBuilder prestr = new StringBuilder();
            // Ordinal ordering is applied explicitly, so the order follows character codes rather
            // than the dictionary's default string comparer.
            foreach (string name in inputPara.Keys.OrderBy(k => k, System.StringComparer.Ordinal))
            {
                if (name == "sign" || name == "sign_type" || inputPara[name] == "") continue;
                // Example: a=1, b=2, c="" and sign=x produce "a=1&b=2".
                prestr.Append((prestr.Length > 0 ? "&" : "") + name + "=" + inputPara[name]);
            }
            // Evaluation short-circuits: with no key, the check fails without hashing, and the
            // gateway is queried only after the signature matches.
            return key != "" && AlipayMD5.Verify(prestr.ToString(), sign, key, input_charset) && GetResponseTxt(notifyId) == "true";
        }

        /// <summary>
        /// 向网关查询notify_id是否由它发出，答"true"为真
        /// </summary>
        private string GetResponseTxt(string notifyId)
        {
            string url = PayConfig.notifyQueryUrl + "?partner=" + HttpUtility.UrlEncode(partner) + "&notify_id=" + HttpUtility.UrlEncode(notifyId);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // The timeout is 120000 ms, that is two minutes.
                request.Timeout = 120000;
                using (StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    return reader.ReadToEnd().Trim();
                }
            }
            catch (WebException)
            {
                // A network failure yields "", which makes Verify return false; other exception
                // types are not caught here.
                return "";
            }
        }
    }
}
