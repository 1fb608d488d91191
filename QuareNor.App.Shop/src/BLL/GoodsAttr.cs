/*
 * Exposes insert, update, delete, list and single-record lookups for goods attributes by passing
 * each call straight to the data-access class of the same name, with no checks of its own.
 */
using System.Data;
using QuareNor.App.Shop.DAL;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.BLL
{
    /// <summary>
    /// 商品属性业务逻辑类
    /// </summary>
    public class GoodsAttr
    {
        /// <summary>
        /// One static data-access instance serves every GoodsAttr object, since the DAL class holds
        /// no instance fields.
        /// </summary>
        private static readonly QuareNor.App.Shop.DAL.GoodsAttr dal = new QuareNor.App.Shop.DAL.GoodsAttr();
        
        /// <summary>
        /// 添加数据信息
        /// </summary>
        /// <param name="model">实体对象</param>	
        public bool Add(GoodsAttrInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新数据信息
        /// </summary>
        /// <param name="model">实体对象</param>	
        public bool Update(GoodsAttrInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除数据信息
        /// </summary>
        /// <param name="id">编号</param>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        //查询列表
        public DataTable GetList(int sysModelId,string andWhere)
        {
            // GetList is static in the DAL, so it is called on the type, and andWhere follows the
            // sys_model_id filter, so it must begin with and.
            return QuareNor.App.Shop.DAL.GoodsAttr.GetList(sysModelId, andWhere);
        }
        //根据编号得到商品属性信息
        public GoodsAttrInfo GetGoodsAttrInfo(int id)
        {
            return dal.GetGoodsAttrInfo(id);
        }
    }
}
