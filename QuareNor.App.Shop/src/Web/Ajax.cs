/*
 * Answers shop AJAX calls with hand-built JSON strings. The request's referrer host is checked
 * first. The query parameter "a" then picks a handler for cart changes, order creation and
 * updates, order, goods and coupon listings, or the paged goods feed. ProcessRequest copies the
 * session user name into the userName field before dispatching, and every handler reads that
 * field. Most handlers then follow the same steps: resolve the numeric user id, reject the call if
 * the shop configuration state is 0, query the business-layer classes, and return a JSON text.
 * Exceptions inside the login-checked handlers are caught and turned into a failure JSON with a
 * fixed message.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Web.SessionState;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.Common;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Shop.Model;
using QuareNor.App.Payment.BLL;
using QuareNor.App.Payment.Model;

namespace QuareNor.App.Shop.Web {
    /// <summary>
    /// Ajax 的摘要说明
    /// </summary>
    public partial class Ajax : IHttpHandler, IRequiresSessionState {
        /// <summary>
        /// The referrer is preferred, so requests made from a page are judged by that page's host.
        /// Only when no referrer is sent is the request's own URL used. If both are null, the
        /// "illegal access" JSON is written.
        /// </summary>
        public void ProcessRequest(HttpContext context) {
            Uri url = context.Request.UrlReferrer;
            if (url == null) url = context.Request.Url;

            if (url != null) {
                string host = url.Host.ToLower();
                // Three hosts are accepted: "localhost", the configured domain exactly, or any
                // host ending in "." plus that domain. For example, m.<domain> passes, while a
                // host that only contains the domain text elsewhere does not.
                if (host == "localhost" || host == SiteConfig.DoMain || host.EndsWith("." + SiteConfig.DoMain)) {
                    string action = context.Request["a"];
                    // This default parameter-error JSON is what gets written when "a" is missing
                    // or matches no case, because the switch has no default branch.
                    string result = "{\"success\": false, \"error\": \"操作失败，参数错误！\"}";
                    // userName keeps its initial "" when the session has no user entry. Handlers
                    // treat "" as not logged in.
                    if (context.Session["QuareNor_User"] != null) this.userName = context.Session["QuareNor_User"].ToString();
                    switch (action) {
                        case "add_cart":    //添加购物车
                            result = this.AddCart(context);
                            break;
                        case "upt_cart":    //修改购物车
                            result = this.UpdateCart(context);
                            break;
                        case "del_cart":    //删除购物车
                            result = this.DeleteCart(context);
                            break;
                        case "add_order":    //添加订单
                            result = this.AddOrder(context);
                            break;
                        case "upt_ucorder":    //更新用户订单
                            result = this.UpdateUcOrder(context);
                            break;
                        case "shw_cart":     //显示购物车
                            result = this.ShowCart(context);
                            break;
                        case "shw_ucgoods":     //显示用户商品
                            result = this.ShowUcGoods(context);
                            break;
                        case "shw_ucorders":     //显示用户订单
                            result = this.ShowUcOrders(context);
                            break;
                        case "shw_ucorderinfo":     //显示用户订单信息
                            result = this.ShowUcOrderInfo(context);
                            break;
                        case "shw_uccoupon":     //显示用户优惠券
                            result = this.ShowUcCoupon(context);
                            break;
                        case "shw_ucorderstate":     //显示用户订单状态
                            result = this.ShowUcOrderState(context);
                            break;
                        case "wat_g":   //瀑布加载商品
                            result = this.WaterfallGoods(context);
                            break;
                    }
                    context.Response.Write(result);
                }
                else {
                    context.Response.Write("{\"success\": false, \"error\": \"操作失败，非法请求！\"}");
                }
            }
            else {
                context.Response.Write("{\"success\": false, \"error\": \"操作失败，非法访问！\"}");
            }
        }


        #region "通用方法"
        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request. The
        /// per-request userName field depends on this.
        /// </summary>
        public bool IsReusable {
            get {
                return false;
            }
        }
        #endregion


        #region "购物车操作"
        /// <summary>
        /// 修改购物车
        /// </summary>
        private string UpdateCart(HttpContext context) {
            // Changes the quantity of one cart row owned by the current user. The new quantity is
            // checked against current stock, and the row's totals and points are recomputed before
            // saving.
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                // A result of 0 from GetOnlineUserId is taken to mean the account no longer
                // exists.
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                int cart_id = 0;
                // TryParse leaves 0 for a missing or malformed value. The check below then rejects
                // a cart id of 0 or a quantity of 0 or less.
                int.TryParse(context.Request["id"], out cart_id);
                int quantity = 0;
                int.TryParse(context.Request["sum"], out quantity);

                //购物车参数
                if (cart_id == 0 || quantity <= 0) return "{\"success\": false, \"error\": \"请从正确的地址购买商品！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if(shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";
                
                //原购物车商品信息
                Cart bllCart = new Cart();
                CartItemInfo cartInfo = bllCart.GetCartItemInfo(cart_id);
                // The row must exist and belong to the current user, so another user's cart id
                // gets the same "not in cart" answer as a missing one.
                if(cartInfo == null || cartInfo.user_id != userId) return "{\"success\": false, \"error\": \"修改购物车失败，该产品不在购物车中！\"}";
                //最新商品信息
                int goods_count = 0;
                // GetArray returns the requested columns in order: index 0 is the stock count and
                // index 1 is the per-item points value. A null result means no goods row matched
                // the cart's goods_id.
                string[] goodsArray = Article.GetArray(shopInfo.sys_model_id, "ext_goods_count,ext_goods_integral", "and id=" + cartInfo.goods_id);
                if (goodsArray == null) return "{\"success\": false, \"error\": \"该商品不存在或已删除！\"}";
                int.TryParse(goodsArray[0], out goods_count);  //商品数量
                //判断
                if (goods_count == 0) return "{\"success\": false, \"error\": \"该商品已经没货了！\"}";
                // A stock of 0 means sold out. A positive stock caps the quantity. A negative
                // stock passes both checks, so no limit is applied.
                if (goods_count > 0 && quantity > goods_count) return "{\"success\": false, \"error\": \"该商品库存不够" + quantity + "！\"}";
                
                cartInfo.user_id = userId;
                cartInfo.quantity = quantity;
                cartInfo.state = 1;
                // Worked example: price 10, price_attr 2 and quantity 3 give money 36. With
                // price_market 15, money_saveon is 15*3-36 = 9.
                cartInfo.money = (cartInfo.price + cartInfo.price_attr) * cartInfo.quantity;
                cartInfo.money_saveon = cartInfo.price_market * cartInfo.quantity - cartInfo.money;
                // With integral_type 0, the per-item points are the unit price truncated, so 12.9
                // gives 12. Otherwise the goods' own points field is parsed; a non-numeric value
                // throws and ends in the catch.
                cartInfo.integral = shopInfo.integral_type == 0 ? (int)(cartInfo.price + cartInfo.price_attr) : int.Parse(goodsArray[1]);   //单件商品的积分
                cartInfo.create_time = DateTime.Now;

                if (bllCart.Update(cartInfo)) return "{\"success\": true, \"error\": \"null\"}";
                return "{\"success\": false, \"error\": \"修改购物车失败！\"}";
            }catch{
                return "{\"success\": false, \"error\": \"修改购物车异常！\"}";
            }
        }

        /// <summary>
        /// 删除购物车
        /// </summary>
        private string DeleteCart(HttpContext context) {
            // Removes one cart row of the current user, or the whole cart when the id is -1.
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                int cart_id = 0;
                int.TryParse(context.Request["id"], out cart_id);

                //购物车参数
                if (cart_id == 0) return "{\"success\": false, \"error\": \"请从正确的地址购买商品！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";
                
                bool result = false;
                Cart bllCart = new Cart();
                // The id -1 clears every cart row of the user through DeleteByUserId.
                if (cart_id == -1) {
                    result = bllCart.DeleteByUserId(userId);
                }
                else {
                    CartItemInfo cartInfo = bllCart.GetCartItemInfo(cart_id);
                    // Short-circuit evaluation means Delete runs only for an existing row owned by
                    // this user. Otherwise the result stays false.
                    result = cartInfo != null && cartInfo.user_id == userId && bllCart.Delete(cart_id);
                }

                if (result) return "{\"success\": true,  \"error\": \"null\"}";
                return "{\"success\": false, \"error\": \"删除购物车失败！\"}";
            }catch{
                return "{\"success\": false, \"error\": \"删除购物车异常！\"}";
            }
        }
        #endregion


        #region "订单操作"

        /// <summary>
        /// Applies a user action to one of their orders: "confirm" finishes it and "refund"
        /// requests a refund.
        /// </summary>
        private string UpdateUcOrder(HttpContext context) {
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";

                // A missing or non-numeric id becomes -1. It is then checked by Exists together
                // with the user id, like any other id.
                int order_id = context.Request["id"] == null ? -1 : (Utils.IsNumeric(context.Request["id"].Trim()) ? int.Parse(context.Request["id"].Trim()) : -1);
                Order bllOrder = new Order();
                // The order has to match both the id and the current user before any state change.
                if (!bllOrder.Exists(order_id, userId)) return "{\"success\": false, \"error\": \"更新订单商品失败，您的订单不存在！\"}";

                string type = context.Request["type"] == null ? "" : context.Request["type"].ToString();
                string msg;
                
                // Only "confirm" and "refund" change anything. Any other type, including none,
                // falls through to the success reply without a change.
                if (type == "confirm") {
                    // The message returned by the business layer is placed inside the error text.
                    if (!bllOrder.Finished(order_id, out msg)) return "{\"success\": false, \"error\": \"确定订单失败，" + msg + "！\"}";
                }

                if (type == "refund") {
                    if (!bllOrder.EntryRefund(order_id, userId, out msg)) return "{\"success\": false, \"error\": \"申请退款失败，" + msg + "！\"}";
                }

                return "{\"success\": true, \"error\":\"null\"}";
            }
            catch {
                return "{\"success\": false, \"error\": \"更新订单异常！\"}";
            }
        }



        /// <summary>
        /// 显示购物车
        /// </summary>
        private string ShowCart(HttpContext context) {
            // Returns the user's cart count as reported by GetQuantityTotal, for a cart badge or
            // similar display.
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";

                Cart bll = new Cart();
                int shopCount = bll.GetQuantityTotal(userId);
               
                return "{\"success\": true, \"count\":" + shopCount + ", \"error\": \"null\"}";
            } catch {
                return "{\"success\": false, \"error\": \"显示购物车异常！\"}";
            }
        }

        /// <summary>
        /// 显示用户商品
        /// </summary>
        private string ShowUcGoods(HttpContext context) {
            // Lists goods from either the user's cart or the user's ordered goods.
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";
                
                StringBuilder arr = new StringBuilder();
                DataTable dt = null;
                // Only type "cart" reads cart rows. Any other value, or none, lists the goods from
                // the user's orders.
                if (context.Request["type"] == "cart") {
                    dt = Cart.GetMGList("and user_id=" + userId);
                }
                else {
                    dt = OrderGoods.GetMGList("and user_id=" + userId);
                }
                // The JSON "title" is filled from the subtitle column, and the price from
                // ext_price.
                foreach (DataRow dr in dt.Rows) {
                    arr.Append("{\"id\":\"" + dr["id"].ToString()
                                  + "\",\"images\":\"" + dr["images"].ToString()
                                  + "\",\"title\":\"" + dr["subtitle"].ToString()
                                  + "\",\"price\":\"" + dr["ext_price"].ToString()
                                  + "\",\"hits\":\"" + dr["hits"].ToString() + "\"},");
                }

                // Trim(',') drops the comma left after the last object, and an empty table yields
                // "[]". Here count is the number of rows returned.
                return "{\"success\": true, \"count\":" + dt.Rows.Count + ", \"list\": [" + arr.ToString().Trim(',') + "]}";
            }catch {
                return "{\"success\": false, \"error\": \"显示商品异常！\"}";
            }
        }


        /// <summary>
        /// 显示用户订单
        /// </summary>
        private string ShowUcOrders(HttpContext context) {
            // Pages through the user's orders, optionally filtered by state.
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";

                // Each state parameter becomes -1 when missing or non-numeric, and -1 means that
                // filter is left out.
                int state_pay = context.Request["pstate"] == null ? -1 : (Utils.IsNumeric(context.Request["pstate"].Trim()) ? int.Parse(context.Request["pstate"].Trim()) : -1);
                int state_goods = context.Request["gstate"] == null ? -1 : (Utils.IsNumeric(context.Request["gstate"].Trim()) ? int.Parse(context.Request["gstate"].Trim()) : -1);
                int state_order = context.Request["ostate"] == null ? -1 : (Utils.IsNumeric(context.Request["ostate"].Trim()) ? int.Parse(context.Request["ostate"].Trim()) : -1);

                // Page defaults to 0 and page size to 10. Both are passed unchanged to
                // Order.GetList.
                int page = context.Request["page"] == null ? 0 : (Utils.IsNumeric(context.Request["page"].Trim()) ? int.Parse(context.Request["page"].Trim()) : 0);
                int page_size = context.Request["pagesize"] == null ? 10 : (Utils.IsNumeric(context.Request["pagesize"].Trim()) ? int.Parse(context.Request["pagesize"].Trim()) : 10);

                int recordCount = 0;

                // Two codes stand for ranges: pstate 12 selects states 1 or 2, and gstate 13
                // selects states 2 or 3. Example: pstate=12 with the others absent gives "and
                // ([state]=1 or [state]=2) and user_id=7". When several filters are sent, they are
                // ANDed on the same column.
                string strWhere = state_pay >= 0 ? (state_pay == 12 ? "and ([state]=1 or [state]=2)" : "and [state]=" + state_pay) : "";
                strWhere += state_goods >= 0 ? (state_goods == 13 ? " and ([state]=2 or [state]=3)" : " and [state]=" + state_goods) : "";
                strWhere += state_order >= 0 ? " and [state]=" +state_order : "";
                // The user_id clause is always appended last, so every listing is limited to the
                // current user.
                strWhere = strWhere + " and user_id=" +userId;

                // recordCount receives the total number of matching orders, not the size of this
                // page. It is sent back as "count" for paging.
                DataTable dt = new Order().GetList(page_size, page, strWhere, out recordCount);
                StringBuilder arr = new StringBuilder();
                foreach (DataRow dr in dt.Rows) {
                    arr.Append("{\"id\":\"" + dr["id"].ToString()
                                  + "\",\"no\":\"" + dr["no"].ToString()
                                  + "\",\"money\":\"" + dr["money"].ToString()
                                  + "\",\"integral\":\"" + dr["integral"].ToString()
                                  + "\",\"create_time\":\"" + dr["create_time"].ToString() + "\"},");
                }
                return "{\"success\": true, \"count\":" + recordCount + ", \"list\": [" + arr.ToString().Trim(',') + "]}";
            }catch {
                return "{\"success\": false, \"error\": \"显示订单异常！\"}";
            }
        }

        /// <summary>
        /// 显示用户订单信息
        /// </summary>
        private string ShowUcOrderInfo(HttpContext context) {
            // Builds the detail view of one order. It returns HTML fragments for the left and
            // right panels, status texts and flags, money text, and the order's goods rows.
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";

                int id = context.Request["id"] == null ? -1 : (Utils.IsNumeric(context.Request["id"].Trim()) ? int.Parse(context.Request["id"].Trim()) : -1);
                
                OrderInfo info = new Order().GetOrderInfo(id);
                // A missing id gives -1 here. A null result and an order owned by someone else
                // both produce the same "order does not exist" reply.
                if (info == null || info.user_id != userId) return "{\"success\": false, \"error\": \"显示订单商品失败，您的订单不存在！\"}";

                string payment = "", delivery = "", order_state = "", order_money = "", confirm = "", refund = "";
                string tmp;
                // Positive ids are online payment methods looked up by name, with a fallback text
                // when the name is empty. -1 is cash on delivery. Any other value, including 0, is
                // shown as balance payment.
                if (info.payonline_id > 0) {
                    tmp = Payonline.GetName(info.payonline_id);
                    payment = tmp != "" ? tmp : "未知支付";
                }
                else if(info.payonline_id == -1) {
                    payment = "货到付款";
                }else {
                    payment = "余额支付";
                }

                // Positive delivery ids are looked up by name. Anything else is shown with the
                // default delivery label.
                if (info.delivery_id > 0) {
                    tmp = Delivery.GetName(info.delivery_id);
                    delivery = tmp != "" ? tmp : "未知配送";
                }
                else {
                    delivery = "普通快速";
                }

                // confirm is set to "0" only for unpaid orders (state 0). refund becomes "1" only
                // for shipped orders (state 2) that are still inside the refund window. Both stay
                // "" in every other case.
                switch (info.state) {
                    case 0:
                        order_state = "未付款";
                        confirm = "0";
                        break;
                    case 1:
                        order_state = "已付款";
                        break;
                    case 2:
                        order_state = "已发货";
                        // The window counts from the order's creation time, not its shipping time.
                        // With refund_expired_days 7, an order created on day 1 at noon can
                        // request a refund until day 8 at noon.
                        if (info.create_time.AddDays(shopInfo.refund_expired_days) > DateTime.Now) refund = "1";    //已发货订单是否可申请退款
                        break;
                    case 3:
                        order_state = "已完成";
                        break;
                    case 4:
                        order_state = "退款中";
                        break;
                    case 5:
                        order_state = "已作废";
                        break;
                    default:
                        order_state = "未知错误";
                        break;
                }

                // The goods amount is derived by subtracting the fees. money 105 with money_fare 5
                // shows 100 + 5 = 105.
                order_money = "订单总额：￥" + (info.money - info.money_fare) + "(总金额) + ￥" + info.money_fare + "(手续费) =  ￥" + info.money;

                // The order date uses the default DateTime.ToString format of the server culture.
                string order = "订单日期：" + info.create_time
                             + "<br>支付方式：" + payment
                             + "<br>配送方式：" + delivery
                             + "<br>用户留言：" + info.remark;
                
                string order_info = "客户姓名：" + info.contact
                                  + "<br>送货地址：" + info.address
                                  + "<br>手&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;机：" + info.mobile
                                  + "<br>电&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;话：" + info.tel;

                //读取订单商品信息
                DataTable dt = OrderGoods.GetList("*", " and order_no=" + SqlHelper.FieldFilter(info.no) + " and user_id=" + userId);
                // The goods rows are those whose order_no equals the order's number, passed
                // through SqlHelper.FieldFilter, and that belong to the same user.
                StringBuilder arr = new StringBuilder();
                foreach (DataRow dr in dt.Rows) {
                    arr.Append("{\"title\":\"" + dr["title"].ToString()
                                  + "\",\"goods_id\":\"" + dr["goods_id"].ToString()
                                  + "\",\"goods_attr_info\":\"" + dr["goods_attr_info"].ToString()
                                  + "\",\"price\":\"" + dr["price"].ToString()
                                  + "\",\"price_attr\":\"" + dr["price_attr"].ToString()
                                  + "\",\"quantity\":\"" + dr["quantity"].ToString()
                                  + "\",\"integral\":\"" + dr["integral"].ToString()
                                  + "\",\"money\":\"" + dr["money"].ToString() + "\"},");
                }
                
                // Double quotes are removed from the two HTML fragments before they are embedded.
                // The other fields are inserted as they are.
                return "{\"success\": true, \"count\":" + dt.Rows.Count
                                  + ",\"left_str\":\"" + order.Replace("\"", "")
                                  + "\",\"right_str\":\"" + order_info.Replace("\"", "")
                                  + "\",\"order_state\":\"" + order_state
                                  + "\",\"order_money\":\"" + order_money
                                  + "\",\"order_confirm\":\"" + confirm
                                  + "\",\"order_refund\":\"" + refund
                                  + "\", \"list\": ["+ arr.ToString().Trim(',') + "]}";
            } catch {
                return "{\"success\": false, \"error\": \"显示商品异常！\"}";
            }
        }

        /// <summary>
        /// 显示用户优惠券
        /// </summary>
        private string ShowUcCoupon(HttpContext context) {
            // Pages through the user's coupons using the same page defaults as the order list.
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";

                int page = context.Request["page"] == null ? 0 : (Utils.IsNumeric(context.Request["page"].Trim()) ? int.Parse(context.Request["page"].Trim()) : 0);
                int page_size = context.Request["pagesize"] == null ? 10 : (Utils.IsNumeric(context.Request["pagesize"].Trim()) ? int.Parse(context.Request["pagesize"].Trim()) : 10);

                int recordCount = 0;

                DataTable dt = new Coupon().GetList(page_size, page, "and user_id=" +userId, out recordCount);
                StringBuilder arr = new StringBuilder();
                foreach (DataRow dr in dt.Rows) {
                    // Splitting at the first space keeps only the date part of start_time and
                    // end_time as printed by ToString. create_time is sent in full.
                    arr.Append("{\"id\":\"" + dr["id"].ToString()
                                  + "\",\"no\":\"" + dr["no"].ToString()
                                  + "\",\"money\":\"" + dr["money"].ToString()
                                  + "\",\"state\":\"" + dr["state"].ToString()
                                  + "\",\"start_time\":\"" + dr["start_time"].ToString().Split(' ')[0]
                                  + "\",\"end_time\":\"" + dr["end_time"].ToString().Split(' ')[0]
                                  + "\",\"create_time\":\"" + dr["create_time"].ToString()+ "\"},");
                }
                return "{\"success\": true, \"count\":" + recordCount + ", \"list\": [" + arr.ToString().Trim(',') + "]}";
            } catch {
                return "{\"success\": false, \"error\": \"显示优惠券异常！\"}";
            }
        }


        /// <summary>
        /// 显示用户订单状态
        /// </summary>
        private string ShowUcOrderState(HttpContext context) {
            // Returns three order counts for the user: unpaid (state 0), paid or shipped (states 1
            // or 2), and finished (state 3).
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";

                Order bll = new Order();
                // The array positions follow the filter order, so index 0 becomes count1, index 1
                // count2 and index 2 count3.
                string[] countArray = bll.GetOrderStateCount("and user_id=" + userId + " and [state]=0"
                                                           , "and user_id=" + userId + " and ([state]=1 or [state]=2)"
                                                           , "and user_id=" + userId + " and [state]=3");
                // A null array from GetOrderStateCount is reported as a failure.
                if (countArray == null) return "{\"success\": false, \"error\": \"显示订单状态异常！\"}";

                return "{\"success\": true, \"count1\":\"" + countArray[0]
                                    + "\", \"count2\":\"" + countArray[1]
                                    + "\", \"count3\":\"" + countArray[2]
                                    + "\", \"error\":\"null\"}";
            }catch {
                return "{\"success\": false, \"error\": \"显示订单异常！\"}";
            }
        }


        /// <summary>
        /// 添加订单
        /// </summary>
        private string AddOrder(HttpContext context) {
            // Turns the user's whole cart into one order. It sums amounts and points and checks
            // stock, then adds payment and delivery fees, checks the balance and applies a coupon.
            // Finally it creates the order, saves the contact details and pays from the balance.
            // Every early return happens before Create, so no order is written when a check fails.
            try {
                //用户信息
                if (userName == "") return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                int userId = IUser.GetOnlineUserId(userName);
                if (userId == 0) return "{\"success\": false, \"error\": \"您的账号不存在或已删除！\"}";

                //商城配置
                ShopInfo shopInfo = ShopConfig.GetShopInfo();
                if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商城已关闭！\"}";

                //===获取购物项信息
                Cart cartBll = new Cart();
                // Every cart row of the user is read; the empty string adds no extra filter.
                DataTable dt = cartBll.GetList(userId, "");
                int rowCount = dt.Rows.Count;
                if (rowCount == 0) return "{\"success\": false, \"error\": \"订单支付失败，购物车中没有商品！\"}";

                //===计算积分、金额
                int quantityTotal = 0, integral = 0; double money = 0, moneyReal = 0, moneySaveOn = 0;
                // Example with two rows: quantity 2, points 5, money 20, and quantity 1, points 3,
                // money 8. This gives quantityTotal 3, integral 2*5+1*3 = 13 and money 28.
                foreach (DataRow dr in dt.Rows) {
                    int quantity = int.Parse(dr["quantity"].ToString());
                    int goodsIntegral = int.Parse(dr["integral"].ToString());
                    double gmoney = double.Parse(dr["money"].ToString());
                    moneySaveOn = moneySaveOn + double.Parse(dr["money_saveon"].ToString());
                    quantityTotal = quantityTotal + quantity;
                    integral = integral + quantity * goodsIntegral;
                    money = money + gmoney;

                    //检测数量
                    int goods_count = int.Parse(dr["ext_goods_count"].ToString());
                    // A stock of 0 or a positive stock below the quantity stops the order at the
                    // first such row. A negative stock skips the check.
                    if (goods_count >= 0 && goods_count < quantity) return "{\"success\": false, \"error\": \"商品" + dr["title"].ToString() + "的库存不够！\"}";
                }

                //===获取配送方式和支付方式
                double fare = 0, deliveryFare = 0;
                string notes = "";
                // Missing or malformed ids become 0. For payonline_id, 0 later selects balance
                // payment.
                int delivery_id = 0;int.TryParse(context.Request["delivery_id"], out delivery_id);
                int payonline_id = 0;int.TryParse(context.Request["payonline_id"], out payonline_id);
                int online = 0; int.TryParse(context.Request["online"], out online);

                //验证网上支付方式
                if (payonline_id > 0) {
                    // The payment method's fare is added to the order total further down.
                    PayonlineInfo model = new Payonline().GetPayonlineInfo(payonline_id);
                    if (model == null) return "{\"success\": false, \"error\": \"请从正确的地址提交，支付参数错误\"}";
                    fare = model.fare;
                    if(fare > 0)notes = model.name + "手续费：" + fare;
                }

                //验证配送方式
                if (delivery_id > 0) {
                    // The delivery method's fare is added to the order total as well. A null model
                    // means the id is unknown.
                    DeliveryInfo model = new Delivery().GetDeliveryInfo(delivery_id);
                    if (model == null) return "{\"success\": false, \"error\": \"请从正确的地址提交，配送参数错误\"}";
                    deliveryFare = model.fare;
                    if (fare > 0) notes = notes + model.name + "手续费：" + deliveryFare;
                }

                //===添加主订单
                Order orderBll = new Order();
                OrderInfo orderInfo = new OrderInfo();
                orderInfo.user_id = userId;
                orderInfo.realname = userName;
                orderInfo.contact = context.Request["accept_name"];
                orderInfo.address = context.Request["address"];
                orderInfo.zipcode = context.Request["post_code"];
                orderInfo.mobile = context.Request["mobile"];
                orderInfo.tel = context.Request["telphone"];
                orderInfo.remark = context.Request["message"];//notes不存到数据表中
                orderInfo.delivery_id = delivery_id;
                orderInfo.payonline_id = payonline_id;
                // Fees are added to the goods total. Money 28, payment fare 2 and delivery fare 10
                // give 40 for money, money_real and, when integral_type is 0, the points
                // (truncated). money_fare is 12.
                moneyReal = money + fare + deliveryFare;
                integral = shopInfo.integral_type == 0 ? (int)moneyReal : integral; //购买商品的积分
                orderInfo.money = moneyReal;
                orderInfo.money_real = moneyReal;
                orderInfo.money_fare = fare + deliveryFare;
                orderInfo.money_saveon = moneySaveOn;
                orderInfo.integral = integral;
                orderInfo.online = online;
                orderInfo.create_time = DateTime.Now;

                // Only balance payment (id 0) checks the balance here. The balance is read as text
                // from the configured user money field, parsed, and compared with the total before
                // any coupon is subtracted.
                if (orderInfo.payonline_id == 0) {
                    //判断余额  // 余额必须放在所有录入数据前
                    string balance = IUser.GetObjectString(UserConfig.GetFieldName("money"), "and " + UserConfig.GetFieldName("id") + "=" + orderInfo.user_id);//y用户号
                    double yuE = double.Parse(balance);
                    if (yuE < orderInfo.money) return "{\"success\": false, \"error\": \"您的余额不够!\"}";
                }

                //优惠券
                orderInfo.coupon_no = context.Request["coupon_no"];
                // A coupon is checked only when coupon_mast_money is above 0 and a coupon number
                // was sent. It must exist, belong to this user, have state 0, and be within its
                // start and end times.
                if (shopInfo.coupon_mast_money > 0) {
                    if (!String.IsNullOrEmpty(orderInfo.coupon_no)) {
                        CouponInfo model = new Coupon().GetCouponInfo(orderInfo.coupon_no);
                        if (model == null) return "{\"success\": false, \"error\": \"订单生成失败，您使用的优惠券不存在!\"}";
                        if (model.user_id != orderInfo.user_id) return "{\"success\": false, \"error\": \"订单生成失败，您不能使用别人的优惠券!\"}";
                        if (model.state != 0) return "{\"success\": false, \"error\": \"订单生成失败，您的优惠券已使用或作废!\"}";
                        if (model.start_time > DateTime.Now) return "{\"success\": false, \"error\": \"订单生成失败，您的优惠券还没到使用期!\"}";
                        if(model.end_time < DateTime.Now) return "{\"success\": false, \"error\": \"订单生成失败，您的优惠券已过期!\"}";
                        // Only money is reduced; money_real keeps the full amount. With total 40
                        // and a coupon of 10, money becomes 30 and money_real stays 40.
                        orderInfo.money = orderInfo.money - model.money;   //减优惠金额
                    }
                }

                orderInfo.no = SysManager.GetOrderNumber();   //必须放在代金券判断之后,不然生成的波绒订单编号不准
                if (!orderBll.Create(orderInfo)) return "{\"success\": false, \"error\": \"订单生成失败!\"}";

                //存储最后一次订单的发送的收件人信息
                IUserInfo userModel = new IUserInfo();
                // The contact fields of this order are stored on the user record as the last-used
                // delivery details, after the order row has been created.
                userModel.AddField("order_contact", orderInfo.contact);
                userModel.AddField("order_address", orderInfo.address);
                userModel.AddField("order_zipcode", orderInfo.zipcode);
                userModel.AddField("order_mobile", orderInfo.mobile);
                userModel.AddField("order_tel", orderInfo.tel);
                userModel.AddField("order_remark", orderInfo.remark);
                new IUser().Update(userName, userModel);

                //===直接支付订单
                if (orderInfo.payonline_id > 0) {
                    // At this point the order has already been created. For online payment ids the
                    // reply reports failure and no payment is attempted.
                    return "{\"success\": false, \"error\": \"订单支付失败,该网站未添加网上支付功能!\"}";
                }

                string msg;
                Balance bllBlance = new Balance();
                // Payment is taken from the balance for the order number and the coupon-reduced
                // money. The msg text from PayForMoney is not passed to the client.
                if (bllBlance.PayForMoney(0, orderInfo.no, orderInfo.money, out msg)) {
                    return "{\"success\": true, \"error\": \"null\"}";
                }
                else {
                    return "{\"success\": false, \"error\": \"订单支付失败!\"}";
                }
            }catch{
                return "{\"success\": false, \"error\": \"订单生成或支付异常！\"}";
            }
        }
        #endregion


        #region "商品瀑布"
        /// <summary>
        /// 瀑布加载
        /// </summary>
        private string WaterfallGoods(HttpContext context) {
            // Serves pages of goods for the waterfall feed. It does not require a login; userName
            // only decides whether prices are shown.
            string top = context.Request["top"];
            string page = context.Request["page"];
            string type = context.Request["type"];
            string stick = context.Request["stick"];
            string commend = context.Request["commend"];

            // Missing or non-numeric values default to top 8, page 0 and -1 for the filters. The
            // checks below then turn top 0 or less into 10 and page 0 or less into 1, so an absent
            // page means page 1.
            int _top = Utils.IsNumeric(top) ? int.Parse(top) : 8;
            int _page = Utils.IsNumeric(page) ? int.Parse(page) : 0;
            int _type = Utils.IsNumeric(type) ? int.Parse(type) : -1;
            int _stick = Utils.IsNumeric(stick) ? int.Parse(stick) : -1;
            int _commend = Utils.IsNumeric(commend) ? int.Parse(commend) : -1;
            int recordCount = 0;
            
            //商城配置
            ShopInfo shopInfo = ShopConfig.GetShopInfo();
            if (shopInfo != null && shopInfo.state == 0) return "{\"success\": false, \"error\": \"商品关闭！\"}";

            if (_top <= 0) _top = 10;
            if (_page <= 0) _page = 1;

            StringBuilder strWhere = new StringBuilder();
            // Each filter is added only when it is not -1, and the clauses are ANDed.
            if (_type != -1) {
                strWhere.Append("and ext_goods_type=" + _type);
            }
            if (_stick != -1) {
                strWhere.Append(" and stick=" + _stick);
            }
            if (_commend != -1) {
                strWhere.Append(" and commend=" + _commend);
            }

            Article bll = new Article();
            // Goods come from the configured shop model, newest id first, with _top rows on page
            // _page.
            DataTable dt = bll.GetList(shopInfo.sys_model_id, _top, _page, strWhere.ToString(), "id desc", out recordCount);
            int dataCount = dt.Rows.Count;

            StringBuilder str = new StringBuilder();
            //是否显示产品价格
            bool showPrice = (shopInfo.goods_price_show_type == 1 ? (userName != "" ? true : false) : true);

            // When goods_price_show_type is 1, anonymous visitors get a members-only text instead
            // of the price. Any other setting shows the price to everyone.
            for (int i = 0; i < dataCount; i++) {
                DataRow dr = dt.Rows[i];
                string format = "\"id\":\"{0}\",\"images\":\"{1}\",\"title\":\"{2}\",\"subtitle\":\"{3}\",\"price\":\"{4}\",\"price_market\":\"{5}\",\"buy_count\":\"{6}\"";
                string gprice = showPrice ? (dr["ext_price"].ToString()) : "会员可见";
                // A comma is written before every object except the first, so no trimming is
                // needed afterwards.
                str.Append(i > 0 ? ",{" : "{");
                // Single quotes are removed from the title and subtitle before they go into the
                // JSON text.
                str.Append(string.Format(format, dr["id"].ToString()
                                               , dr["images"].ToString()
                                               , dr["title"].ToString().Replace("'", "")
                                               , dr["subtitle"].ToString().Replace("'", "")
                                               , gprice
                                               , dr["ext_price_market"].ToString()
                                               , dr["ext_buy_count"].ToString()));
                str.Append("}");
            }
            // This reply sets error to an empty string, while the other handlers send the text
            // "null".
            return "{\"success\": true, \"error\": \"\", \"list\":[" + str.ToString() + "]}";
        }
        #endregion


        /// <summary>
        /// Holds the session user name for the current request. ProcessRequest sets it before
        /// dispatching, and "" means no logged-in user.
        /// </summary>
        private string userName = "";
    }
}
