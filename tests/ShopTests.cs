/*
 * Exercises the shop through its pages and the /shop/ajax.ashx handler, checking both the HTML or
 * JSON answers and the rows left in the database. The constructor runs SetUp once per process
 * under a lock. SetUp creates goods model 15 with its qn_article_15 table, a top and a child
 * channel, the shop settings, delivery method 15 and online payment 15. It keeps the ids in static
 * fields that the tests share. Helpers insert goods, members with a balance and coupons directly;
 * Order fills the cart through the handler and then checks out, and LastOrder reads the member's
 * newest order back. Tests that change the shop settings restore them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>The shop app: shop pages, cart and checkout, member orders, shop admin.</summary>
    [Collection("site")]
    public class ShopTests
    {
        /// <summary>
        /// Used as the qn_sys_model id, as the goods table suffix (qn_article_15), as both
        /// channels' model and as the model chosen on the settings page.
        /// </summary>
        const int Model = 15;
        /// <summary>
        /// These are static because xUnit builds a new instance for each test while the setup must
        /// run only once; top, child and delivery hold ids as text for URLs and SQL.
        /// </summary>
        static readonly object gate = new object();
        static bool ready;
        static string top, child, delivery;
        readonly InstalledSite site;

        public ShopTests(InstalledSite site)
        {
            this.site = site;
            Apps.Enable(site);
            lock (gate)
            {
                // ready is set only after SetUp returns, so if SetUp throws, the next test's
                // constructor tries again.
                if (!ready) SetUp();
                ready = true;
            }
        }

        /// <summary>The goods model as the content-model and field pages make it, its channels, the shop settings and a delivery method.</summary>
        void SetUp()
        {
            DbHelper.ExecuteSql("insert into [qn_sys_model]([id],[name],[enable],[article_path],[dyn_article_path],[article_isedithtml],[is_create_static],[is_ziphtml]) values(" + Model + ",'商品',1,'','',0,0,0)");
            // ext_price and ext_price_market hold the prices and ext_goods_count the stock.
            // ext_goods_integral holds points per item and ext_buy_count the number sold.
            // ext_goods_type holds the kind; type 1 is sent to the team page.
            DbHelper.ExecuteSql("CREATE TABLE [dbo].[qn_article_" + Model + "] ([id] [int] IDENTITY (1, 1) NOT NULL , [no] [nvarchar] (50) NOT NULL , [title] [nvarchar] (150) NULL , "
                + "[channel_id] [int] NOT NULL , [contents] [ntext] NULL , [templetfile] [nvarchar] (150) NULL , [commend] [bit] NOT NULL , [stick] [bit] NOT NULL , [publish] [bit] NOT NULL , "
                + "[addtime] [smalldatetime] NULL , [subtitle] [nvarchar] (255) NULL , [images] [nvarchar] (255) NULL , [hits] [int] NULL , [ext_price] [float] NULL , [ext_price_market] [float] NULL , "
                + "[ext_goods_count] [int] NULL , [ext_goods_integral] [int] NULL , [ext_goods_type] [int] NULL , [ext_buy_count] [int] NULL) ON [PRIMARY]");
            top = Channel("商城数码", 0, 1);
            // The child lies under top at depth 2; goods placed in the child must also be linked
            // from the top category page.
            child = Channel("商城手机", int.Parse(top), 2);
            var admin = Admin();
            Settings(admin, "0");
            // CommentFormTests.Message reads the message the admin page shows after the save.
            Assert.Equal("商城设置成功！", CommentFormTests.Message(admin));
            // Delivery method 15 has fare 12; the delivery field below is set to the same id by
            // hand.
            admin.Submit("/admin/shop/setdelivery.aspx?t=add", "txtId", "15", "txtKey", "shoptest", "txtName", "测试快递", "txtFare", "12", "rblEnable", "1",
                "txtDescription", "", "txtArrStr", "", "btnUpdate", "保存");
            delivery = "15";
            // Online payment 15 is inserted only when Exists finds no row with that id.
            if (!DbHelper.Exists("select count(1) from [pay_payonline] where [id]=15"))
                DbHelper.ExecuteSql("insert into [pay_payonline]([id],[key],[name],[account],[password],[fare],[type],[enable],[description],[arr_str]) values(15,'shopbank','商城网银','','',0,0,1,'','')");
        }

        /// <summary>
        /// Returns null when the query yields no value and the value's text otherwise, e.g. a float
        /// 6.5 gives "6.5".
        /// </summary>
        static string Value(string sql) { object o = DbHelper.GetSingle(sql); return o == null ? null : o.ToString(); }

        static string Channel(string title, int parent, int depth)
        {
            // The title is also used as the channel no, and no_list_len takes the depth. The id is
            // read back as the highest id with that title, so a reused title gives the newest
            // channel.
            DbHelper.ExecuteSql("insert into [qn_channel]([no],[title],[parent_id],[no_list],[no_list_len],[has_sub],[order],[sys_model_id]) values('" + title + "','" + title + "'," + parent + ",''," + depth + ",0,1," + Model + ")");
            return Value("select max(id) from qn_channel where title='" + title + "'");
        }

        /// <summary>Adds goods to the goods model; returns the id.</summary>
        static string Goods(string title, double price, int count, int integral = 1, int type = 0, string channel = null)
        {
            // Each goods gets a fresh 32-character hex no from a Guid and goes in the child
            // channel unless another is given. It is recommended and published. The market price
            // is price plus 10, e.g. 99.5 gives the 109.5 the goods page shows.
            DbHelper.ExecuteSql("insert into [qn_article_" + Model + "]([no],[title],[channel_id],[contents],[commend],[stick],[publish],[addtime],[subtitle],[images],[hits],[ext_price],[ext_price_market],"
                + "[ext_goods_count],[ext_goods_integral],[ext_goods_type],[ext_buy_count]) values('" + Guid.NewGuid().ToString("N") + "','" + title + "'," + (channel ?? child) + ",'',1,0,1,getdate(),'','',0,"
                + price + "," + (price + 10) + "," + count + "," + integral + "," + type + ",0)");
            // Uses the same max-id readback as Channel, so two goods with one title return the
            // later one.
            return Value("select max(id) from qn_article_" + Model + " where title='" + title + "'");
        }

        Browser Admin() { var b = new Browser(site); b.LoginAdmin(); return b; }

        /// <summary>Saves the shop settings page with the goods model, coupons (from 100, worth 10) and points per goods.</summary>
        static void Settings(Browser admin, string priceShow, string couponFrom = "100")
        {
            // priceShow "0" shows prices to everyone and "1" hides them from visitors. couponFrom
            // is passed as text, so a threshold with cents such as 10.5 can be posted.
            admin.Submit("/admin/shop/config.aspx", "rblState", "1", "ddlSysModel", Model.ToString(), "txtIndex_channel_id", "0", "txtIndex_file", "index.aspx", "txtIndex_size", "20",
                "txtWel_size", "8", "txtOrderTitle", "商城订单", "txtRefund_expired_days", "7", "txtGoodsEmailTmpId", "0", "txtCouponMastMoney", couponFrom, "txtCouponMoney", "10",
                "txtCouponStartTime", "2000-01-01", "txtCouponEndTime", "2099-12-31", "txtCouponMastIntegral", "0", "rblIntegralType", "1", "rblGoodsPriceShowType", priceShow,
                "rblKefuShowType", "0", "btnUpdate", "保存");
        }

        /// <summary>A new logged-in member with the given balance.</summary>
        Browser Member(double money, out string name)
        {
            var b = UCenterTests.NewMember(site, out name);
            // The balance is written after the member is created, so each test starts from a known
            // amount.
            DbHelper.ExecuteSql("update [qn_user] set [money]=" + money + " where [username]='" + name + "'");
            return b;
        }

        static string Ajax(Browser b, params string[] nameValues)
        {
            var f = new Dictionary<string, string>();
            // Reads the arguments as name/value pairs, e.g. ("a","shw_cart") gives a=shw_cart. A
            // repeated name keeps its last value, and an odd count throws
            // IndexOutOfRangeException.
            for (int i = 0; i < nameValues.Length; i += 2) f[nameValues[i]] = nameValues[i + 1];
            return b.Post("/shop/ajax.ashx", f);
        }

        /// <summary>
        /// This is the handler's exact answer on success, with "null" as a quoted string. Comparing
        /// with Equal therefore fails on any error text.
        /// </summary>
        const string Ok = "{\"success\": true, \"error\": \"null\"}";

        /// <summary>Orders the cart as the confirm page sends it; returns the answer.</summary>
        static string Checkout(Browser b, string deliveryId = "0", string payonlineId = "0", string coupon = "")
        {
            // The contact fields are fixed. In these tests, delivery "0" adds no fare. Payment "0"
            // pays from the balance and sets state 1. Payment "-1" sets state 1 without touching
            // the balance. Payment "15" leaves the order unpaid in state 0.
            return Ajax(b, "a", "add_order", "online", "1", "accept_name", "收货人", "address", "商城路1号", "post_code", "100000", "mobile", "13800000000",
                "telphone", "", "message", "请尽快", "delivery_id", deliveryId, "payonline_id", payonlineId, "coupon_no", coupon);
        }

        /// <summary>Puts the goods in the cart and orders them; returns the answer.</summary>
        static string Order(Browser b, string goods, int sum, string deliveryId = "0", string payonlineId = "0", string coupon = "")
        {
            // The cart add is asserted first, so a failed add shows up here instead of as a
            // checkout error.
            Assert.Equal(Ok, Ajax(b, "a", "add_cart", "id", goods, "sum", sum.ToString()));
            return Checkout(b, deliveryId, payonlineId, coupon);
        }

        static string LastOrder(string name, string column)
        {
            // Gives the member's newest order by id, or null when the member has none.
            return Value("select top 1 [" + column + "] from [shp_order] where user_id=(select id from qn_user where username='" + name + "') order by id desc");
        }

        /// <summary>Name of the check box on the order list row of the order number.</summary>
        static string Box(string html, string no)
        {
            // Captures a name attribute ending in ID_list on the check box's line, followed by
            // whitespace and the cell holding the order number. If nothing matches,
            // Groups[1].Value is the empty string.
            return Regex.Match(html, "name=\"([^\"]+ID_list)\"[^\n]*\\s*<td>" + no + "</td>").Groups[1].Value;
        }

        static double Money(string name) { return Convert.ToDouble(Value("select [money] from [qn_user] where [username]='" + name + "'")); }

        static string Coupon(string name)
        {
            // The number is CP plus 10 hex characters. The coupon belongs to the named member, is
            // worth 10, is unused (state 0) and is valid from 2000 to 2099.
            string no = "CP" + Guid.NewGuid().ToString("N").Substring(0, 10);
            DbHelper.ExecuteSql("insert into [shp_coupon]([no],[user_id],[admin_id],[money],[state],[start_time],[end_time],[create_time],[consume_datestring]) values('" + no
                + "',(select id from qn_user where username='" + name + "'),1,10,0,'2000-01-01','2099-01-01',getdate(),'')");
            return no;
        }

        [Fact]
        public void VisitorSeesTheCategoriesAndGoods()
        {
            string id = Goods("分类页手机", 99.5, 10);
            var b = new Browser(site);
            Assert.Contains("分类页手机", b.Get("/shop/index.aspx"));
            // The goods sit in the child channel, yet the top category page must link them. The
            // child page shows the breadcrumb and the price as 99.5.
            Assert.Contains("/shop/goods-" + id + ".aspx", b.Get("/shop/category-" + top + ".aspx"));
            string html = b.Get("/shop/category-" + child + ".aspx");
            Assert.Contains("</a> > <a href='./category-" + top + ".aspx'>商城数码</a> > 商城手机", html);
            Assert.Contains("分类页手机</a> ￥99.5", html);
            Assert.Contains("价格：￥99.5 市场价：￥109.5", b.Get("/shop/goods-" + id + ".aspx"));
        }

        [Fact]
        public void GoodsPageRefusesSoldOutAndSendsGroupBuyToTheTeamPage()
        {
            var b = new Browser(site);
            // With stock 0 the visitor lands on /error.html. The query, unescaped once, must still
            // contain the message in Utils.Escape form.
            b.Get("/shop/goods-" + Goods("售罄相机", 500, 0) + ".aspx");
            Assert.Equal("/error.html", b.LastUri.AbsolutePath);
            Assert.Contains(QuareNor.Common.Utils.Escape("该商品已经没货了"), Uri.UnescapeDataString(b.LastUri.Query));
            // Goods type 1 is a group buy, so the goods URL must end on the team page for the same
            // id.
            string team = Goods("团购耳机", 30, 5, 1, 1);
            Assert.Contains("团购：团购耳机", b.Get("/shop/goods-" + team + ".aspx"));
            Assert.Equal("/shop/team-" + team + ".aspx", b.LastUri.AbsolutePath);
        }

        [Fact]
        public void SearchByPriceBandNeedsLogin()
        {
            Goods("搜索音箱", 60, 10);
            string q = "/shop/search.aspx?q=" + Uri.EscapeDataString("搜索音箱");
            var visitor = new Browser(site);
            Assert.Contains("搜索音箱</a> ￥60", visitor.Get(q));
            // A price band p only narrows results for members. The visitor's search with p shows
            // no priced hit, while the member sees the 60 goods in 50-100 but not in 101-200.
            Assert.DoesNotContain("搜索音箱</a> ￥", visitor.Get(q + "&p=50-100"));
            string name;
            var member = Member(0, out name);
            Assert.Contains("搜索音箱</a> ￥60", member.Get(q + "&p=50-100"));
            Assert.DoesNotContain("搜索音箱</a> ￥", member.Get(q + "&p=101-200"));
            Goods("搜索功放", 100.5, 10);
            Goods("搜索功放", 300, 10);
            q = "/shop/search.aspx?q=" + Uri.EscapeDataString("搜索功放");
            // Band edges as the page handles them: the 100.5 goods must show in 101-200, and a
            // single value p=300 finds the goods priced 300.
            Assert.Contains("搜索功放</a> ￥100.5", member.Get(q + "&p=101-200"));
            Assert.Contains("搜索功放</a> ￥300", member.Get(q + "&p=300"));
        }

        [Fact]
        public void CartAddsRepricesAndDeletesLines()
        {
            string a = Goods("购物车键盘", 50, 5, 3), c = Goods("购物车鼠标", 20, 5);
            string name;
            var b = Member(0, out name);
            // Two adds of the same goods merge into one line of 3. Adding 3 more asks for 6
            // against stock 5, and the message names 6. With one mouse added, shw_cart counts 4
            // items.
            Assert.Equal(Ok, Ajax(b, "a", "add_cart", "id", a, "sum", "2"));
            Assert.Equal(Ok, Ajax(b, "a", "add_cart", "id", a, "sum", "1"));
            Assert.Contains("该商品库存不够6", Ajax(b, "a", "add_cart", "id", a, "sum", "3"));
            Assert.Equal(Ok, Ajax(b, "a", "add_cart", "id", c, "sum", "1"));
            Assert.Contains("\"count\":4", Ajax(b, "a", "shw_cart"));
            string line = Value("select id from shp_cart where goods_id=" + a);
            // An update sets the line's quantity rather than adding to it. 9 is refused against
            // stock 5, -1 is refused outright, and 4 gives money 4 × 50 = 200.
            Assert.Contains("该商品库存不够9", Ajax(b, "a", "upt_cart", "id", line, "sum", "9"));
            Assert.Contains("请从正确的地址购买商品", Ajax(b, "a", "upt_cart", "id", line, "sum", "-1"));
            Assert.Equal(Ok, Ajax(b, "a", "upt_cart", "id", line, "sum", "4"));
            Assert.Equal("200", Value("select [money] from shp_cart where id=" + line));
            string other;
            var o = Member(0, out other);
            // Another member may neither change nor delete this line, and its quantity must stay
            // 4.
            Assert.Contains("该产品不在购物车中", Ajax(o, "a", "upt_cart", "id", line, "sum", "1"));
            Assert.Contains("删除购物车失败", Ajax(o, "a", "del_cart", "id", line));
            Assert.Equal("4", Value("select [quantity] from shp_cart where id=" + line));
            var w = new WebClient();
            // This referer's host begins with localhost but is a different host, and the handler
            // must answer with the illegal-request text.
            w.Headers[HttpRequestHeader.Referer] = "http://localhost.elsewhere.example/";
            Assert.Contains("非法请求", w.DownloadString(site.Url("/shop/ajax.ashx?a=shw_cart")));
            // 4 keyboards at 50 plus 1 mouse at 20 total 220; points are 4 × 3 + 1 × 1 = 13.
            Assert.Contains("共 2 种 5 件商品，积分 13，合计 ￥220", b.Get("/shop/shoppingcart.aspx"));
            Assert.Contains("\"success\": true", Ajax(b, "a", "del_cart", "id", line));
            Assert.Contains("\"count\":1", Ajax(b, "a", "shw_cart"));
            // del_cart with id -1 empties the whole cart.
            Assert.Contains("\"success\": true", Ajax(b, "a", "del_cart", "id", "-1"));
            Assert.Contains("\"count\":0", Ajax(b, "a", "shw_cart"));
            Assert.Equal(Ok, Ajax(b, "a", "add_cart", "id", Goods("购物车贴纸", 0.5, 5), "sum", "1"));
            // GetMoneyTotal must keep cents, so one 0.5 goods totals 0.5.
            Assert.Equal(0.5, new QuareNor.App.Shop.BLL.Cart().GetMoneyTotal(int.Parse(Value("select id from qn_user where username='" + name + "'"))));
        }

        [Fact]
        public void CheckoutPaysFromTheBalanceWithFareAndCoupon()
        {
            string goods = Goods("结算手表", 99.5, 10, 5);
            string name;
            var b = Member(1000, out name);
            Assert.Equal(Ok, Ajax(b, "a", "add_cart", "id", goods, "sum", "2"));
            string html = b.Get("/shop/confirm.aspx");
            Assert.Contains("name=\"accept_name\" value=\"" + name + "\"", html);
            Assert.Contains("测试快递 (运费￥12)", html);
            // Two watches at 99.5 cost 199 and earn 2 × 5 = 10 points; the form comes prefilled
            // with the member's name.
            Assert.Contains("共 1 种 2 件商品，积分 10，合计 ￥199", html);
            string coupon = Coupon(name);
            // With fare 12 and the 10 coupon, the order is 199 + 12 − 10 = 201, paid from 1000 to
            // leave 799, in state 1. Stock falls from 10 to 8, the coupon is marked used and the
            // cart is emptied.
            Assert.Equal(Ok, Checkout(b, delivery, "0", coupon));
            Assert.Equal("201", LastOrder(name, "money"));
            Assert.Equal("10", LastOrder(name, "integral"));
            Assert.Equal("1", LastOrder(name, "state"));
            Assert.Equal(799, Money(name));
            string user = "(select id from qn_user where username='" + name + "')";
            Assert.Equal("201", Value("select money_operate from pay_flow where user_id=" + user));
            Assert.Contains("完成付款所获10积分", Value("select remark from ucl_message where user_id=" + user));
            Assert.Equal("收货人", Value("select order_contact from qn_user where id=" + user));
            Assert.Equal("1", Value("select [state] from shp_coupon where [no]='" + coupon + "'"));
            Assert.Equal("8", Value("select ext_goods_count from qn_article_" + Model + " where id=" + goods));
            Assert.Contains("\"count\":0", Ajax(b, "a", "shw_cart"));
        }

        [Fact]
        public void AnOrderPaidFromTheBalanceLowersItOnce()
        {
            string name;
            var b = Member(500, out name);
            Assert.Equal(Ok, Order(b, Goods("余额耳机", 100, 10), 1));
            Assert.Equal(400, Money(name));
            var admin = Admin();
            // The order was already paid from the balance, so the admin receipt must be refused
            // and the balance must stay 400.
            admin.Submit("/admin/shop/orderedit.aspx?id=" + LastOrder(name, "id"), "txtOrderMoney", "100", "txtOrderFare", "0", "txtFareText", "", "btnReceipt", "收款");
            Assert.Equal("收款错误，订单已付款或已退款！", CommentFormTests.Message(admin));
            Assert.Equal(400, Money(name));
        }

        [Fact]
        public void ACouponIsAppliedOnce()
        {
            string goods = Goods("优惠券背包", 150, 10), name, other;
            var b = Member(1000, out name);
            Member(0, out other);
            string coupon = Coupon(name);
            // Another member's coupon is refused and the goods stay in the cart, so the next
            // Checkout with the member's own coupon costs 150 − 10 = 140.
            Assert.Contains("您不能使用别人的优惠券", Order(b, goods, 1, "0", "0", Coupon(other)));
            Assert.Equal(Ok, Checkout(b, "0", "0", coupon));
            Assert.Equal("140", LastOrder(name, "money"));
            // Reusing the coupon is refused, leaving the balance at 1000 − 140 = 860.
            Assert.Contains("您的优惠券已使用或作废", Order(b, goods, 1, "0", "0", coupon));
            Assert.Equal(860, Money(name));
        }

        [Fact]
        public void ShippingIsRefusedForAnUnpaidOrder()
        {
            string name;
            var b = Member(1000, out name);
            // Online payment 15 returns a message, yet the order is stored unpaid in state 0, and
            // the admin cannot ship it.
            Assert.Contains("该网站未添加网上支付功能", Order(b, Goods("未付款台灯", 80, 10), 1, delivery, "15"));
            string id = LastOrder(name, "id");
            var admin = Admin();
            admin.Submit("/admin/shop/orderedit.aspx?id=" + id, "txtDelName", "EMS", "txtDelNo", "E1", "btnSend", "发货");
            Assert.Equal("发货失败，发货错误：客户还未付款！", CommentFormTests.Message(admin));
            Assert.Equal("0", LastOrder(name, "state"));
            string cod;
            var c = Member(0, out cod);
            // Payment -1 gives state 1 and leaves the zero balance as it is.
            Assert.Equal(Ok, Order(c, Goods("货到付款台灯", 80, 10), 1, delivery, "-1"));
            Assert.Equal("1", LastOrder(cod, "state"));
            Assert.Equal(0, Money(cod));
        }

        [Fact]
        public void AdminCollectsShipsAndCompletesAnOrder()
        {
            string name;
            var b = Member(1000, out name);
            Order(b, Goods("发货音响", 100, 10), 1, delivery, "15");
            string page = "/admin/shop/orderedit.aspx?id=" + LastOrder(name, "id");
            var admin = Admin();
            Assert.Contains("未付款", admin.Get(page));
            // The receipt changes the fare to 15. The order money becomes goods 100 plus fare 15 =
            // 115, and the balance drops to 1000 − 115 = 885.
            admin.Submit(page, "txtOrderMoney", "112", "txtOrderFare", "15", "txtFareText", "加急", "btnReceipt", "收款");
            Assert.Equal("收款成功！", CommentFormTests.Message(admin));
            Assert.Equal("115", LastOrder(name, "money"));
            Assert.Equal(885, Money(name));
            admin.Submit(page, "txtDelName", "EMS", "txtDelNo", "E100", "btnSend", "发货");
            Assert.Equal("发货成功！", CommentFormTests.Message(admin));
            // A second shipment is refused. Completing the order then sets state 3 and keeps
            // delivery number E100.
            admin.Submit(page, "txtDelName", "EMS", "txtDelNo", "E100", "btnSend", "发货");
            Assert.Equal("发货失败，发货错误：已发货给客户或交易已完成！", CommentFormTests.Message(admin));
            admin.Submit(page, "btnOk", "完成");
            Assert.Equal("订单已完成！", CommentFormTests.Message(admin));
            Assert.Equal("3", LastOrder(name, "state"));
            Assert.Equal("E100", LastOrder(name, "delivery_no"));
        }

        [Fact]
        public void RefundAndVoidFollowTheMembersRefundRequest()
        {
            string goods = Goods("退款相框", 60, 10), name;
            var b = Member(1000, out name);
            var admin = Admin();
            Order(b, goods, 1);
            string page = "/admin/shop/orderedit.aspx?id=" + LastOrder(name, "id");
            // Voiding is refused before the member has asked for a refund.
            admin.Submit(page, "btnDisabled", "作废");
            Assert.Equal("订单设置失败，修改订单错误： 订单没有申请退款", CommentFormTests.Message(admin));
            Assert.Contains("\"success\": true", Ajax(b, "a", "upt_ucorder", "type", "refund", "id", LastOrder(name, "id")));
            // After the member's refund request, refunding 50 of the 60 paid leaves 1000 − 60 + 50
            // = 990 and state 5.
            admin.Submit(page, "txtOrderExitMoney", "50", "btnRefund", "退款");
            Assert.Equal("退款成功！", CommentFormTests.Message(admin));
            Assert.Equal(990, Money(name));
            Assert.Equal("5", LastOrder(name, "state"));

            Order(b, goods, 1);
            Ajax(b, "a", "upt_ucorder", "type", "refund", "id", LastOrder(name, "id"));
            // A second order with a refund request is voided instead; nothing is paid back, so the
            // balance is 990 − 60 = 930.
            admin.Submit("/admin/shop/orderedit.aspx?id=" + LastOrder(name, "id"), "btnDisabled", "作废");
            Assert.Equal("订单已作废！", CommentFormTests.Message(admin));
            Assert.Equal(930, Money(name));
        }

        [Fact]
        public void MemberSeesTheirOrdersAndConfirmsReceipt()
        {
            var visitor = new Browser(site);
            visitor.Get("/ucenter/order/admin.aspx");
            // Member order pages send a visitor to the login page, while wat_g with top 5 lists
            // newly added goods without a login.
            Assert.Equal("/ucenter/login.aspx", visitor.LastUri.AbsolutePath);
            Goods("瀑布台灯", 40, 10);
            Assert.Contains("\"title\":\"瀑布台灯\"", Ajax(visitor, "a", "wat_g", "top", "5"));

            string goods = Goods("订单相机", 300, 10), name;
            var b = Member(1000, out name);
            string coupon = Coupon(name);
            Order(b, goods, 1, "0", "0", coupon);
            string id = LastOrder(name, "id"), no = LastOrder(name, "no");
            Assert.Contains(no, b.Get("/ucenter/order/admin.aspx"));
            // The 300 goods with the 10 coupon cost 290. Filter pstate 12 still counts this paid
            // order, and shw_ucorderstate puts it in count2.
            Assert.Contains("\"count\":1, \"list\": [{\"id\":\"" + id + "\",\"no\":\"" + no + "\",\"money\":\"290\"", Ajax(b, "a", "shw_ucorders"));
            Assert.Contains("\"count\":1", Ajax(b, "a", "shw_ucorders", "pstate", "12"));
            string info = Ajax(b, "a", "shw_ucorderinfo", "id", id);
            Assert.Contains("\"order_state\":\"已付款\"", info);
            Assert.Contains("\"title\":\"订单相机\"", info);
            Assert.Contains("\"count1\":\"0\", \"count2\":\"1\", \"count3\":\"0\"", Ajax(b, "a", "shw_ucorderstate"));
            Assert.Contains("{\"id\":\"" + goods + "\"", Ajax(b, "a", "shw_ucgoods"));
            Assert.Contains("\"no\":\"" + coupon + "\",\"money\":\"10\",\"state\":\"1\"", Ajax(b, "a", "shw_uccoupon"));
            // Confirming receipt moves the order to state 3.
            Ajax(b, "a", "upt_ucorder", "type", "confirm", "id", id);
            Assert.Equal("3", LastOrder(name, "state"));
        }

        [Fact]
        public void OrderListFiltersAndDeletesOnlyUnpaidOrVoidOrders()
        {
            string goods = Goods("列表书架", 20, 10), name;
            var b = Member(1000, out name);
            // Payment 15 leaves the first order unpaid; the second is paid from the balance.
            Order(b, goods, 1, "0", "15");
            string unpaid = LastOrder(name, "no");
            Order(b, goods, 1);
            string paid = LastOrder(name, "no");
            var admin = Admin();
            // The manage page's unpaid figure must equal the count of state-0 orders across the
            // whole table, not just this member's.
            Assert.Contains("未付款订单</a>：" + Value("select count(1) from shp_order where [state]=0"), admin.Get("/admin/shop/manage.aspx"));
            string html = admin.Get("/admin/shop/orderlist.aspx?ostate=0");
            Assert.Contains(unpaid, html);
            Assert.DoesNotContain(paid, html);
            html = admin.Get("/admin/shop/orderlist.aspx?orderno=" + paid);
            Assert.Contains(paid, html);
            Assert.DoesNotContain(unpaid, html);

            html = admin.Get("/admin/shop/orderlist.aspx");
            // Both rows are ticked, but only the unpaid order may go. The message names 1, and the
            // paid order keeps its goods line.
            admin.Submit("/admin/shop/orderlist.aspx", Box(html, unpaid), "on", Box(html, paid), "on", "ibtnAlldelete.x", "1", "ibtnAlldelete.y", "1");
            Assert.Equal("批量删除<b>1</b>条订成功！", CommentFormTests.Message(admin));
            Assert.Null(Value("select id from shp_order where [no]='" + unpaid + "'"));
            Assert.Equal("1", Value("select count(1) from shp_order_goods where order_no='" + paid + "'"));
        }

        [Fact]
        public void DeliveryMethodIsAddedEditedAndDeleted()
        {
            var admin = Admin();
            // The add form proposes the next id in txtId; the test reads it there and posts it
            // back.
            string id = Regex.Match(admin.Get("/admin/shop/setdelivery.aspx?t=add"), "value=\"(\\d+)\" name=\"txtId\"").Groups[1].Value;
            admin.Submit("/admin/shop/setdelivery.aspx?t=add", "txtId", id, "txtKey", "dtest", "txtName", "同城配送", "txtFare", "5", "rblEnable", "1",
                "txtDescription", "", "txtArrStr", "", "btnUpdate", "保存");
            // Saving redirects to the delivery list.
            Assert.Equal("/admin/shop/delivery.aspx", admin.LastUri.AbsolutePath.ToLower());
            Assert.Contains("同城配送", admin.Get("/admin/shop/delivery.aspx"));
            admin.Submit("/admin/shop/setdelivery.aspx?t=edit&id=" + id, "txtKey", "dtest", "txtName", "同城快送", "txtFare", "6.5", "rblEnable", "0",
                "txtDescription", "", "txtArrStr", "", "btnUpdate", "保存");
            // The edit stores fare 6.5 and enable 0; the delete then removes the row.
            Assert.Equal("6.5", Value("select fare from shp_delivery where id=" + id));
            Assert.Equal("0", Value("select [enable] from shp_delivery where id=" + id));
            admin.Get("/admin/shop/setdelivery.aspx?t=delete&id=" + id);
            Assert.Null(Value("select id from shp_delivery where id=" + id));
        }

        [Fact]
        public void PriceDisplaySettingHidesPricesFromVisitors()
        {
            string id = Goods("会员价茶具", 88, 10);
            var admin = Admin();
            try
            {
                // Price show 1 hides the price from visitors but not from members. finally
                // restores 0 even when an assert fails, and the last check runs after that
                // restore.
                Settings(admin, "1");
                Assert.Contains("价格：会员可见", new Browser(site).Get("/shop/goods-" + id + ".aspx"));
                string name;
                Assert.Contains("价格：￥88", Member(0, out name).Get("/shop/goods-" + id + ".aspx"));
            }
            finally { Settings(admin, "0"); }
            Assert.Contains("价格：￥88", new Browser(site).Get("/shop/goods-" + id + ".aspx"));
        }

        [Fact]
        public void ACouponThresholdWithCentsIsSaved()
        {
            var admin = Admin();
            try
            {
                // A threshold with cents must be accepted and written as 10.5 into
                // plugin/shop.config under the site's Xml_Data.
                Settings(admin, "0", "10.5");
                Assert.Equal("商城设置成功！", CommentFormTests.Message(admin));
                Assert.Contains("<coupon_mast_money>10.5<", System.IO.File.ReadAllText(System.IO.Path.Combine(site.Root, "Xml_Data", "plugin", "shop.config")));
            }
            finally { Settings(admin, "0"); }
        }

        [Fact]
        public void OrderIsPrintedAndExported()
        {
            string name;
            var b = Member(1000, out name);
            Order(b, Goods("导出花瓶", 70, 10), 1);
            string no = LastOrder(name, "no");
            var admin = Admin();
            // The print page shows the order title set in Settings, the order number and the
            // goods.
            string html = admin.Get("/admin/shop/orderprint.aspx?id=" + LastOrder(name, "id"));
            Assert.Contains("商城订单", html);
            Assert.Contains("订单号：" + no, html);
            Assert.Contains("导出花瓶", html);

            // The search for order state 1 over the last day renders the record count and the
            // hidden form state that the export buttons need.
            html = admin.Submit("/admin/shop/orderdownload.aspx", "ddlOState", "1", "ddlPayonlie", "-1", "ddlDelivery", "-1", "ddlOnline", "1", "txtDays", "1", "btnSearch", "查询");
            Assert.Matches("共查询到\\d+条记录", html);
            var f = new Dictionary<string, string> { { "ddlOState", "1" }, { "ddlPayonlie", "-1" }, { "ddlDelivery", "-1" }, { "ddlOnline", "1" }, { "txtDays", "1" } };
            // Hidden inputs from the search answer are HTML-decoded and posted back with the
            // filters, so each export runs as a postback of that page.
            foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                f[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[2].Value);
            f["btnDownloadExcel"] = "导出Excel";
            // The Excel export is tab-separated text with the order number between tabs; the XML
            // export puts it in a no element.
            Assert.Contains("\t" + no + "\t", admin.Post("/admin/shop/orderdownload.aspx", f));
            f.Remove("btnDownloadExcel");
            f["btnDownloadXml"] = "导出XML";
            Assert.Contains("<no>" + no + "</no>", admin.Post("/admin/shop/orderdownload.aspx", f));
        }
    }
}
