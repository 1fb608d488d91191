/*
 * Checks request signatures by hashing a string together with a secret key. Sign appends the key
 * to the string, encodes the result with the named charset, hashes it with MD5 and returns
 * lowercase hex. Verify signs the same input again through Sign and compares the result with the
 * supplied signature.
 */
using System.Security.Cryptography;
using System.Text;

namespace QuareNor.App.Payment.Alipay
{
    /// <summary>
    /// AlipayMD5 的摘要说明
    /// </summary>
    public sealed class AlipayMD5
    {
        public AlipayMD5()
        {}

        #region 签名算法

        /// <summary>
        /// 签名字符串
        /// </summary>
        /// <param name="prestr">需要签名的字符串</param>
        /// <param name="key">密钥</param>
        /// <param name="_input_charset">编码格式</param>
        /// <returns>签名结果</returns>
        public static string Sign(string prestr,string key,string _input_charset)
        {

            StringBuilder sb = new StringBuilder(32);

            // The key is appended after the string, so both sides must join them in this same
            // order or the digests will differ.
            prestr = prestr + key;

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(prestr));

            for (int i = 0; i < t.Length; i++)
            {
                // Each byte becomes lowercase hex padded to two digits. For example, 0x0A gives
                // "a" and then "0a", so a 16-byte digest always yields 32 characters.
                sb.Append(t[i].ToString("x").PadLeft(2, '0'));
            }

            return sb.ToString();
        }
        /// <summary>
        /// 验证签名
        /// </summary>
        /// <param name="prestr">需要签名的字符串</param>
        /// <param name="sign">签名结果</param>
        /// <param name="key">密钥</param>
        /// <returns>签名结果</returns>
        public static bool Verify(string prestr, string sign, string key, string _input_charset)
        {
            string mysign = Sign(prestr, key, _input_charset);
            // The comparison is ordinal and case-sensitive, so a signature written in uppercase
            // hex does not match.
            return mysign == sign;
        }
        #endregion
    }
}
