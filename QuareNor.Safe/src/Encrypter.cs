/*
 * Static helpers: MD5 hashes UTF-8 text to 32 lowercase hex digits, and DESDecrypt undoes a
 * hex-encoded DES cipher text whose key and IV come from that MD5 text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace QuareNor.Safe
{
    /// <summary>
    /// 加密解密类
    /// </summary>
    public static class Encrypter
    {
        /// <summary>
        /// MD5加密，返回32位小写十六进制串（UTF-8）
        /// </summary>
        public static string MD5(string text)
        {
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                byte[] t = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder(32);
                foreach (byte b in t)
                {
                    // "x2" writes two lowercase hex digits per byte, so the 16 hash bytes give the
                    // 32 characters the builder was sized for.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// DES解密：密文为十六进制串，密钥与向量取 MD5(key) 的前8位
        /// </summary>
        public static string DESDecrypt(string cipher, string key)
        {
            // Each pair of hex digits becomes one byte. An odd last digit is dropped, and a pair
            // that is not hex makes Convert.ToByte throw.
            byte[] data = new byte[cipher.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(cipher.Substring(i * 2, 2), 16);
            }
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                // The first eight hex characters of MD5(key), taken as ASCII, give exactly the 8
                // bytes DES needs for its key, and the next line reuses them as the IV.
                des.Key = Encoding.ASCII.GetBytes(MD5(key).Substring(0, 8));
                des.IV = des.Key;
                // A wrong key or damaged cipher text usually fails the padding check and throws
                // CryptographicException.
                byte[] plain = des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
