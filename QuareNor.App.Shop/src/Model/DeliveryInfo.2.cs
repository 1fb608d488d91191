/*
 * Field-only record of one delivery method with its fare; [Serializable] lets runtime serializers
 * copy it whole.
 */
using System;
namespace QuareNor.App.Shop.Model{
    /// <summary>
    /// 实体类DeliveryInfo
    /// </summary>
    [Serializable]
    public class DeliveryInfo
    {
        #region Model
        public int id;
        public string name;
        public string key;
        public string intro;
        public double fare;
        public int sotre_order;
        #endregion
    }
}
