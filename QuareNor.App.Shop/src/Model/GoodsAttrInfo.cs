/*
 * Serializable row for one goods attribute, where numeric fields start at zero and text fields at
 * null.
 */
using System;

namespace QuareNor.App.Shop.Model
{
    /// <summary>
    /// 数据实体
    /// </summary>
    [Serializable]
    public class GoodsAttrInfo
    {
        public int id = 0;
        public int sys_model_id = 0;
        public int goods_id = 0;
        public string attr_name;
        public string attr_value;
        public double attr_price = 0; //普通型商品规格价格 
    }
}
