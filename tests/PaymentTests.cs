/*
 * Covers online payment: the admin payment-method pages, a member top-up through
 * /payment/ajax.ashx, and the notify page that credits it. A top-up makes a pay_incharge row in
 * state 0 and returns its order number. GatewayNotify asks the service named in plugin.config to
 * post a notify for that number to the site. The tests then check the member's money, the incharge
 * state and the pay_flow rows. AlipayId adds the alipay method once, with Key and Partner, and
 * GatewayNotify sends those same two values.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using QuareNor.Database.Common.Simple;
using Xunit;

namespace QuareNor.Tests
{
    [Collection("site")]
    public class PaymentTests
    {
        const string Partner = "2088000000000001", Key = "testkey123";
        readonly InstalledSite site;
        public PaymentTests(InstalledSite site) { this.site = site; Apps.Enable(site); }

        /// <summary>Adds a payment method at /admin/payment/setpayment.aspx?t=add with the id the page offers; returns the id.</summary>
        static string AddPayment(Browser admin, string key, string name, string password, string arrStr)
        {
            // Reads the id the add form offers from its txtId input. With no match the id is an
            // empty string.
            string id = Regex.Match(admin.Get("/admin/payment/setpayment.aspx?t=add"), "value=\"(\\d+)\" name=\"txtId\"").Groups[1].Value;
            admin.Submit("/admin/payment/setpayment.aspx?t=add", "txtId", id, "txtKey", key, "txtName", name, "txtAccount", "pay@localhost",
                "txtPassword", password, "txtFare", "0", "rblType", "0", "rblEnable", "1", "txtDescription", "", "txtArrStr", arrStr, "btnUpdate", "保存");
            return id;
        }

        /// <summary>The Alipay method the notify checks with (added once).</summary>
        string AlipayId()
        {
            object id = DbHelper.GetSingle("select top 1 [id] from [pay_payonline] where [key]='alipay'");
            // Reuses the alipay row if one exists, so it is added only once per database.
            if (id != null) return id.ToString();
            var admin = new Browser(site);
            admin.LoginAdmin();
            // The method's password is Key and its extra string is "1," followed by Partner,
            // giving "1,2088000000000001".
            return AddPayment(admin, "alipay", "支付宝", Key, "1," + Partner);
        }

        /// <summary>A top-up of the member through /payment/ajax.ashx?a=pay_money; returns its number.</summary>
        string TopUp(Browser member, int money)
        {
            string json = member.Get("/payment/ajax.ashx?a=pay_money&pay_money=" + money + "&pay_id=" + AlipayId());
            // Returns an empty string if the reply holds no pay_order_no.
            return Regex.Match(json, "\"pay_order_no\":\"(\\w+)\"").Groups[1].Value;
        }

        /// <summary>Asks the gateway stand-in to send the site a signed notify; returns the site's reply.</summary>
        string GatewayNotify(string no, string totalFee, string status = "TRADE_SUCCESS")
        {
            using (var wc = new WebClient())
            {
                var f = new NameValueCollection { { "notify_url", site.Url("/payment/alipay/notify_url.aspx") }, { "partner", Partner }, { "key", Key },
                    { "out_trade_no", no }, { "total_fee", totalFee }, { "trade_status", status } };
                return Encoding.UTF8.GetString(wc.UploadValues(new Uri(new Uri(NotifyQueryUrl()), "/notify"), f));
            }
        }

        string NotifyQueryUrl()
        {
            var doc = new System.Xml.XmlDocument();
            doc.Load(System.IO.Path.Combine(site.Root, "Xml_Data", "plugin.config"));
            // Takes the first notifyqueryurl element anywhere in plugin.config. If there is none,
            // SelectSingleNode gives null and the call throws.
            return doc.SelectSingleNode("//notifyqueryurl").InnerText;
        }

        static double Money(string name)
        {
            return Convert.ToDouble(DbHelper.GetSingle("select [money] from [qn_user] where [username]='" + name + "'"));
        }

        [Fact]
        public void AdminAddsEditsAndDeletesAPaymentMethod()
        {
            var b = new Browser(site);
            b.LoginAdmin();
            string id = AddPayment(b, "bank", "网银", "k", "");
            Assert.EndsWith("/admin/payment/manage.aspx", b.LastUri.AbsolutePath.ToLower());
            Assert.Equal("网银", DbHelper.GetSingle("select [name] from [pay_payonline] where [id]=" + id));
            string list = b.Get("/admin/payment/manage.aspx");
            // The list's links are HTML-encoded, hence the &amp; between query parameters.
            Assert.Contains("<a href=\"setpayment.aspx?t=edit&amp;id=" + id + "\">", list);
            Assert.Contains("<a href=\"setpayment.aspx?t=delete&amp;id=" + id + "\"", list);

            string html = b.Get("/admin/payment/setpayment.aspx?t=edit&id=" + id);
            Assert.Contains("value=\"网银\"", html);
            // The edit form posts no txtId, because the id travels in the query string.
            b.Submit("/admin/payment/setpayment.aspx?t=edit&id=" + id, "txtKey", "bank", "txtName", "网上银行", "txtAccount", "pay@localhost",
                "txtPassword", "k", "txtFare", "1.5", "rblType", "1", "rblEnable", "0", "txtDescription", "", "txtArrStr", "", "btnUpdate", "保存");
            Assert.EndsWith("/admin/payment/manage.aspx", b.LastUri.AbsolutePath.ToLower());
            var row = DbHelper.GetDataTable("select * from [pay_payonline] where [id]=" + id).Rows[0];
            // Joining the four columns checks name, fare, type and enable in one assert.
            Assert.Equal("网上银行|1.5|1|0", row["name"] + "|" + row["fare"] + "|" + row["type"] + "|" + row["enable"]);

            b.Get("/admin/payment/setpayment.aspx?t=delete&id=" + id);
            Assert.False(DbHelper.Exists("select count(1) from [pay_payonline] where [id]=" + id));
        }

        [Fact]
        public void AdminPagesTheFlowsOfAllMembers15APage()
        {
            string name;
            UCenterTests.NewMember(site, out name);
            object uid = DbHelper.GetSingle("select [id] from [qn_user] where [username]='" + name + "'");
            // Sixteen flows fill one 15-row page and leave at least one for page 2.
            for (int i = 0; i < 16; i++)
                DbHelper.ExecuteSql("insert into [pay_flow]([user_id],[admin_id],[no],[direction],[money_operate],[remark],[create_time],[type]) values("
                    + uid + ",0,'f" + i + "',1,1,'测试流水',getdate(),1)");
            var b = new Browser(site);
            b.LoginAdmin();
            string html = b.Get("/admin/payment/manage.aspx");
            // Only this test writes this remark, so the count is exactly the flow rows shown on
            // page 1.
            Assert.Equal(15, Regex.Matches(html, "<td>测试流水</td>").Count);
            Assert.Contains("<td>" + name + "</td>", html);
            Assert.Contains("测试流水", b.Get("/admin/payment/manage.aspx?page=2"));
        }

        [Fact]
        public void MemberTopsUpAndListsTheFlows()
        {
            string name;
            var b = UCenterTests.NewMember(site, out name);
            string json = b.Get("/payment/ajax.ashx?a=pay_money&pay_money=50&pay_id=" + AlipayId());
            Assert.Contains("\"success\": true", json);
            Assert.Contains("\"key\":\"alipay\"", json);
            Assert.Contains("\"pay_order_amount\": 50", json);
            string no = Regex.Match(json, "\"pay_order_no\":\"(\\w+)\"").Groups[1].Value;
            // The top-up is in state 0 before any notify. A credited one reads 1.
            Assert.Equal("0", DbHelper.GetSingle("select [state] from [pay_incharge] where [no]='" + no + "'").ToString());

            Assert.Equal("success", GatewayNotify(no, "50.00"));
            json = b.Get("/payment/ajax.ashx?a=shw_flow&type=1");
            // The member is new, so the single flow is this top-up, with direction 1 and amount
            // 50.
            Assert.Contains("\"success\": true, \"count\":1,", json);
            Assert.Contains("\"direction\":\"1\",\"money_operate\":\"50\"", json);
        }

        [Fact]
        public void TheAjaxAnswersVisitorsWrongAmountsAndUnknownMethods()
        {
            // A visitor with no login gets the login message for both actions.
            Assert.Contains("您未登录，请先登陆！", new Browser(site).Get("/payment/ajax.ashx?a=pay_money&pay_money=5&pay_id=1"));
            Assert.Contains("您未登录，请先登陆！", new Browser(site).Get("/payment/ajax.ashx?a=shw_flow"));
            string name;
            var b = UCenterTests.NewMember(site, out name);
            // A negative amount and a non-numeric amount get the same parameter error. The unknown
            // pay_id 9999 gets the missing-plugin error.
            Assert.Contains("充值失败，参数错误！", b.Get("/payment/ajax.ashx?a=pay_money&pay_money=-5&pay_id=" + AlipayId()));
            Assert.Contains("充值失败，参数错误！", b.Get("/payment/ajax.ashx?a=pay_money&pay_money=abc&pay_id=" + AlipayId()));
            Assert.Contains("充值失败，支付插件不存在！", b.Get("/payment/ajax.ashx?a=pay_money&pay_money=5&pay_id=9999"));
        }

        [Fact]
        public void ASignedNotifyCreditsOnce()
        {
            string name;
            string no = TopUp(UCenterTests.NewMember(site, out name), 30);
            Assert.Equal("success", GatewayNotify(no, "30.00"));
            // A second notify for the same number, now TRADE_FINISHED, is also answered with
            // success but credits nothing more. The money stays 30, not 60, and only one flow
            // names this number.
            Assert.Equal("success", GatewayNotify(no, "30.00", "TRADE_FINISHED"));
            Assert.Equal(30, Money(name));
            Assert.Equal("1", DbHelper.GetSingle("select [state] from [pay_incharge] where [no]='" + no + "'").ToString());
            // The flow's remark ends with the order number, hence the leading wildcard in the
            // like.
            Assert.Equal(1, Convert.ToInt32(DbHelper.GetSingle("select count(1) from [pay_flow] where [remark] like '%" + no + "'")));
        }

        [Fact]
        public void AWrongSignatureOrAShortAmountCreditsNothing()
        {
            string name;
            string no = TopUp(UCenterTests.NewMember(site, out name), 20);
            // Posts straight to the notify page with a made-up MD5 sign that was never computed
            // with Key.
            string reply = new Browser(site).Post("/payment/alipay/notify_url.aspx", new System.Collections.Generic.Dictionary<string, string> {
                { "notify_id", "x1" }, { "out_trade_no", no }, { "total_fee", "20.00" }, { "trade_status", "TRADE_SUCCESS" },
                { "sign_type", "MD5" }, { "sign", "0123456789abcdef0123456789abcdef" } });
            Assert.Equal("fail", reply);
            // A notify for 10.00 against a 20 top-up also fails.
            Assert.Equal("fail", GatewayNotify(no, "10.00"));
            // Neither notify credited the new member, whose balance stays 0.
            Assert.Equal(0, Money(name));
        }
    }
}
