namespace QuareNor.App.Shop.Model
{
    /// <summary>
    /// 配送方式
    /// </summary>
    public class DeliveryInfo
    {
        #region Model

        public int id;

        /// <summary>
        /// Carried with the method alongside its id; its use is not shown here.
        /// </summary>
        public string key;

        /// <summary>
        /// 名称
        /// </summary>
        public string name;

        /// <summary>
        /// 费用
        /// </summary>
        public double fare;

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool enable;

        /// <summary>
        /// 描述
        /// </summary>
        public string description;

        /// <summary>
        /// Extra string data stored with the delivery method.
        /// </summary>
        public string arr_str;
        #endregion Model
    }
}
