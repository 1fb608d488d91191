/*
 * Adds a goods item to the logged-in user's cart, or raises the quantity of the item already
 * there. It answers with a small JSON string holding success and error. Each failed check returns
 * its own error message, and any exception returns a generic one.
 */
using System;
using System.Web;
using QuareNor.Cms.BLL;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.Web {
    public partial class Ajax {
        /// <summary>
        /// 添加购物车(id商品编号，sum数量；已在购物车中则累加数量)
        /// </summary>
        private string AddCart(HttpContext context) {
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                int goods_id = 0;
                // A missing or non-numeric id or sum parses to 0 and is rejected by the check
                // below.
                int.TryParse(context.Request["id"], out goods_id);
                int quantity = 0;
                int.TryParse(context.Request["sum"], out quantity);
                if (goods_id == 0 || quantity <= 0) return "{\"success\": false, \"error\": \"请从正确的地址购买商品！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";

                //商品信息
                string[] goodsArray = Article.GetArray(shopInfo.sys_model_id, "ext_goods_count,ext_goods_integral,ext_price,ext_price_market", "and id=" + goods_id);
                if (goodsArray == null) return "{\"success\": false, \"error\": \"该商品不存在或已删除！\"}";

                Cart bllCart = new Cart();
                CartItemInfo cartInfo = bllCart.GetCartItemInfo(0, userId, goods_id, "");
                bool isNew = cartInfo == null;
                if (isNew) {
                    cartInfo = new CartItemInfo();
                    cartInfo.user_id = userId;
                    cartInfo.goods_id = goods_id;
                    cartInfo.goods_attr_json = "";
                    cartInfo.goods_attr_info = "";
                }
                // The requested amount is added to what is already in the cart, so the stock check
                // covers the total.
                quantity += cartInfo.quantity;

                int goods_count = 0;
                // The array follows the order of the requested column list: count, integral,
                // price, market price.
                int.TryParse(goodsArray[0], out goods_count);
                // A stock count of 0 or a non-numeric count means sold out, and a negative count
                // skips the limit. For example, 3 in the cart plus 2 against a stock of 4 gives an
                // error naming 5.
                if (goods_count == 0) return "{\"success\": false, \"error\": \"该商品已经没货了！\"}";
                if (goods_count > 0 && quantity > goods_count) return "{\"success\": false, \"error\": \"该商品库存不够" + quantity + "！\"}";

                double.TryParse(goodsArray[2], out cartInfo.price);
                double.TryParse(goodsArray[3], out cartInfo.price_market);
                cartInfo.quantity = quantity;
                cartInfo.state = 1;
                // With price 10, price_attr 2 and quantity 3, money is 36; a market price of 15
                // then makes money_saveon 45 - 36 = 9.
                cartInfo.money = (cartInfo.price + cartInfo.price_attr) * cartInfo.quantity;
                cartInfo.money_saveon = cartInfo.price_market * cartInfo.quantity - cartInfo.money;
                int goods_integral = 0;
                int.TryParse(goodsArray[1], out goods_integral);
                // Integral type 0 awards the unit price truncated to an int, so 12.9 gives 12; any
                // other type uses the goods' own integral.
                cartInfo.integral = shopInfo.integral_type == 0 ? (int)(cartInfo.price + cartInfo.price_attr) : goods_integral;   //单件商品的积分
                cartInfo.create_time = DateTime.Now;

                if (isNew ? bllCart.Add(cartInfo) : bllCart.Update(cartInfo)) return "{\"success\": true, \"error\": \"null\"}";
                return "{\"success\": false, \"error\": \"添加购物车失败！\"}";
            } catch {
                return "{\"success\": false, \"error\": \"添加购物车异常！\"}";
            }
        }
    }
}
