/*
 * Business-layer wrapper over the shop's cart data class. Every method forwards to one private
 * data-access object or to the static list methods on that class. The only thing it adds is a user
 * filter, built as a SQL text fragment that starts with " and user_id=" and is passed to the data
 * layer. GetList appends the caller's extra fragment after that filter.
 */
using System.Data;
using QuareNor.Database.Common.Simple;
using QuareNor.App.Shop.DAL;
using QuareNor.Cms.BLL;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.BLL
{
    /// <summary>
    /// 业务逻辑类
    /// </summary>
    public class Cart
    {
        /// <summary>
        /// One data-access object per instance, shared by the instance methods. GetList and
        /// GetMGList call static methods on the data class instead and do not use it.
        /// </summary>
        private readonly QuareNor.App.Shop.DAL.Cart dal = new QuareNor.App.Shop.DAL.Cart();
        
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(CartItemInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(CartItemInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// 删除用户的所有购物车记录
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool DeleteByUserId(int userId)
        {
            return dal.DeleteByUserId(userId);
        }

        /// <summary>
        /// 删除过期天数的购物车记录
        /// </summary>
        /// <param name="days"></param>
        /// <returns></returns>
        public bool DeleteByDays(int days)
        {
            return dal.DeleteByDays(days);
        }

        /// <summary>
        /// 获取总数
        /// </summary>
        public int GetCount(int userId)
        {
            // Example: userId 7 produces the fragment " and user_id=7".
            return dal.GetCount(" and user_id=" + userId);
        }

        /// <summary>
        /// 获取商品数量
        /// </summary>
        public int GetQuantityTotal(int userId)
        {
            // Casting GetTotal's result to int drops any fractional part. GetMoneyTotal makes the
            // same call on the money column and keeps the double.
            return (int)dal.GetTotal("quantity", " and user_id=" + userId);
        }

        /// <summary>
        /// 获取商品价格总
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public double GetMoneyTotal(int userId)
        {
            return dal.GetTotal("money", " and user_id=" + userId);
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        public DataTable GetList(int userId,string andWhere)
        {
            // andWhere is joined straight after the user filter with no separator, so it must
            // itself begin with " and ". For example, userId 7 and " and state=0" give " and
            // user_id=7 and state=0". An empty string lists the whole cart.
            return QuareNor.App.Shop.DAL.Cart.GetList(" and user_id=" + userId + andWhere);
        }

        /// <summary>
        /// 获取列表，订购的商品管理
        /// </summary>
        public static DataTable GetMGList(string andWhere)
        {
            // Unlike GetList, this adds no user filter, and andWhere reaches the data layer
            // unchanged.
            return QuareNor.App.Shop.DAL.Cart.GetMGList(andWhere);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public QuareNor.App.Shop.Model.CartItemInfo GetCartItemInfo(int id)
        {
            return dal.GetCartItemInfo(id);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public QuareNor.App.Shop.Model.CartItemInfo GetCartItemInfo(int channelId, int userId, int goodsId, string attrJson)
        {
            // Matches on all four values, including the attribute JSON string exactly as given.
            return dal.GetCartItemInfo(channelId, userId, goodsId, attrJson);
        }
    }
}
