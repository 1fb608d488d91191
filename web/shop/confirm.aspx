<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_Confirm" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>确认订单</title>
    <script src="/shop/shop.js"></script>
    <script>
        function order(f) {
            var q = 'a=add_order&online=1';
            for (var i = 0; i < f.elements.length; i++) {
                var e = f.elements[i];
                if (e.name && e.name.indexOf('__') != 0 && (e.type != 'radio' || e.checked)) q += '&' + e.name + '=' + encodeURIComponent(e.value);
            }
            return shop(q, '/ucenter/order/admin.aspx');
        }
    </script>
</head>
<body>
    <p><a href="<%= webIndex %>/index.aspx">首页</a> | <a href="<%= webIndex %>/shoppingcart.aspx">购物车</a></p>
    <p>共 <%= goodsCount %> 种 <%= goodsQuantity %> 件商品，积分 <%= goodsIntegral %>，合计 ￥<%= goodsSumAmount %></p>
    <form id="form1" runat="server" onsubmit="return order(this)">
        <p>收货人：<input name="accept_name" value="<%= HttpUtility.HtmlAttributeEncode(ViewData.TryGetValueString("realname")) %>" /></p>
        <p>地址：<input name="address" value="<%= HttpUtility.HtmlAttributeEncode(ViewData.TryGetValueString("address")) %>" />
            邮编：<input name="post_code" value="<%= HttpUtility.HtmlAttributeEncode(ViewData.TryGetValueString("zipcode")) %>" /></p>
        <p>手机：<input name="mobile" value="<%= HttpUtility.HtmlAttributeEncode(ViewData.TryGetValueString("mobile")) %>" />
            电话：<input name="telphone" value="<%= HttpUtility.HtmlAttributeEncode(ViewData.TryGetValueString("tel")) %>" /></p>
        <p>留言：<input name="message" value="<%= HttpUtility.HtmlAttributeEncode(ViewData.TryGetValueString("remark")) %>" /></p>
        <p>配送方式：<label><input type="radio" name="delivery_id" value="0" checked="checked" />无需配送</label>
        <asp:Repeater ID="rptDeliverys" runat="server"><ItemTemplate>
            <label><input type="radio" name="delivery_id" value="<%# Eval("id") %>" /><%# HttpUtility.HtmlEncode(Eval("name").ToString()) %> (运费￥<%# Eval("fare") %>)</label>
        </ItemTemplate></asp:Repeater></p>
        <p>支付方式：<label><input type="radio" name="payonline_id" value="0" checked="checked" />余额支付</label>
        <asp:Repeater ID="rptPayonlines" runat="server"><ItemTemplate>
            <label><input type="radio" name="payonline_id" value="<%# Eval("id") %>" /><%# HttpUtility.HtmlEncode(Eval("name").ToString()) %></label>
        </ItemTemplate></asp:Repeater></p>
        <p>优惠券：<input name="coupon_no" /></p>
        <p><input type="submit" value="提交订单" /></p>
    </form>
    <p>客服：<%= showKefu ? "会员所属客服" : "指定客服" %></p>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
