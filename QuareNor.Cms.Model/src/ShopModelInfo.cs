/*
 * Unpacks a comma-separated configuration string inherited from SysModelInfo into eight payment
 * settings kept as public string fields. ArrBind splits arr_str and assigns the pieces strictly by
 * position, so the order of assignments in ArrBind is the storage format, and every call
 * overwrites all eight fields.
 */
using System;

namespace QuareNor.Cms.Model
{
    /// <summary>
    /// 购物系统属性类
    /// </summary>
    public class ShopModelInfo : SysModelInfo
    {
        /// <summary>
        /// 取属性配置系统数组值
        /// </summary>
        public override void ArrBind()
        {
            // A value that itself contains a comma would shift every later field by one position.
            string[] m_str = arr_str.Split(',');
            int m_c = m_str.Length;
            // m_num is the index of the next piece; each guard checks it against the piece count,
            // so missing trailing pieces give "" instead of an index error.
            int m_num = 0;
            pay_alipay_id=  m_c > m_num ? m_str[m_num] : "";
            // Pre-increment moves to the next index before the check: for "a,b" m_c is 2, index 0
            // gives "a", index 1 gives "b", and indexes 2 to 7 fail the check and give "".
            pay_alipay_type=   m_c > ++m_num ? m_str[m_num] : "";
            pay_alipay_account=    m_c > ++m_num ? m_str[m_num] : "";
            pay_alipay_password=    m_c > ++m_num ? m_str[m_num] : "";
            pay_chinabank_account=   m_c > ++m_num ? m_str[m_num] : "";
            pay_chinabank_password=  m_c > ++m_num ? m_str[m_num] : "";
            pay_tenpay_account=   m_c > ++m_num ? m_str[m_num] : "";
            // Pieces after index 7 are ignored.
            pay_tenpay_password =   m_c > ++m_num ? m_str[m_num] : "";
        }

        #region Model
        /// <summary>
        /// 支付宝编号
        /// </summary>
        public string pay_alipay_id = "";


        /// <summary>
        /// 支付类型
        /// </summary>
        public string pay_alipay_type = "";
            
       
        /// <summary>
        /// 支付宝账户
        /// </summary>
        public string pay_alipay_account = "";
            
       
        /// <summary>
        /// 支付宝密码
        /// </summary>
        public string pay_alipay_password ="";
            
        /// <summary>
        /// 网银账户
        /// </summary>
        public string pay_chinabank_account = "";
            
       
        /// <summary>
        /// 网银密码
        /// </summary>
        public string pay_chinabank_password = "";

        /// <summary>
        /// 财付通账户
        /// </summary>
        public string pay_tenpay_account = "";
            
       
        /// <summary>
        /// 财付通密码
        /// </summary>
        public string pay_tenpay_password = "";
        
       
        #endregion Model
    }
}
