namespace QuareNor.Common
{
    /// <summary>
    /// 访问者IP
    /// </summary>
    public class Ip
    {
        /// <summary>
        /// 当前访问者的IP地址
        /// </summary>
        public static string GetAddress()
        {
            return Utils.GetRealIP();
        }

        /// <summary>
        /// IP所在地区；项目未带IP地区库，查不到时返回空字符串
        /// </summary>
        public static string GetAddressWithIP(string ip)
        {
            return "";
        }
    }
}
