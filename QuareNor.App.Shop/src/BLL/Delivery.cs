/*
 * Business-layer wrapper for delivery methods that forwards every call unchanged to the
 * data-access Delivery class and adds no checks of its own. Add, Update, Delete, GetList and
 * GetDeliveryInfo go through one shared data-access instance. GetMaxId, GetName, GetKey and
 * GetFare call static data-access methods directly, so they need no BLL instance.
 */
using System.Data;
using QuareNor.App.Shop.DAL;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.BLL{
    /// <summary>
    /// 配送方式
    /// </summary>
    public class Delivery
    {
        /// <summary>
        /// Static, so every BLL.Delivery object created with the empty constructor shares this
        /// single data-access object.
        /// </summary>
        private static readonly QuareNor.App.Shop.DAL.Delivery dal=new QuareNor.App.Shop.DAL.Delivery();
        public Delivery()
        {}

        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(QuareNor.App.Shop.Model.DeliveryInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        ///更新一条数据
        /// </summary>
        public bool Update(QuareNor.App.Shop.Model.DeliveryInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        ///删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(string andWhere)
        {
            // andWhere reaches the data layer exactly as given; any rules about its format belong
            // to DAL.Delivery.GetList.
            return dal.GetList(andWhere);
        }
        #endregion

        #region  ExtensionMethod
        /// <summary>
        /// 获得表中最大Id
        /// </summary>
        public static int GetMaxId()
        {
            return DAL.Delivery.GetMaxId();
        }
        /// <summary>
        /// 获得数据名称
        /// </summary>
        public static string GetName(int id)
        {
            return DAL.Delivery.GetName(id);
        }
        /// <summary>
        /// 获得数据键值
        /// </summary>
        public static string GetKey(int id)
        {
            return DAL.Delivery.GetKey(id);
        }
        /// <summary>
        /// 获得运费
        /// </summary>
        public static double GetFare(int id)
        {
            // Returns the fare as a double, the same type as DeliveryInfo.fare.
            return DAL.Delivery.GetFare(id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public QuareNor.App.Shop.Model.DeliveryInfo GetDeliveryInfo(int id)
        {
            return dal.GetDeliveryInfo(id);
        }
        #endregion  ExtensionMethod
    }
}
