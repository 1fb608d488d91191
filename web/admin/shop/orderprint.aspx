<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_OrderPrint" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>打印订单</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1><%= HttpUtility.HtmlEncode(orderTitle) %></h1>
        <p>订单号：<%= orderNoString %> 下单时间：<%= create_time %> 状态：<%= orderState %></p>
        <p>会员：<%= HttpUtility.HtmlEncode(realname) %> 收货人：<%= HttpUtility.HtmlEncode(contact) %> 地址：<%= HttpUtility.HtmlEncode(address) %>
            手机：<%= HttpUtility.HtmlEncode(mobile) %> 电话：<%= HttpUtility.HtmlEncode(tel) %> 留言：<%= HttpUtility.HtmlEncode(remark) %></p>
        <p>支付：<%= payService %> 配送：<%= delService %></p>
        <table>
            <tr><th>商品</th><th>单价</th><th>数量</th><th>小计</th></tr>
            <asp:Repeater ID="rptGoods" runat="server"><ItemTemplate>
            <tr><td><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></td><td><%# Eval("price") %></td><td><%# Eval("quantity") %></td><td><%# Eval("money") %></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
        <p>商品金额：<%= money_goods %> <%= HttpUtility.HtmlEncode(fare_text) %>：<%= money_fare %> 订单总额：<%= money %></p>
        <p>打印人：<%= HttpUtility.HtmlEncode(adminName) %></p>
    </form>
</body>
</html>
