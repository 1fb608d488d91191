<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_ShoppingCart" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>购物车</title>
    <script src="/shop/shop.js"></script>
</head>
<body>
    <p><a href="<%= webIndex %>/index.aspx">首页</a> | <a href="/ucenter/order/admin.aspx">我的订单</a></p>
    <table>
        <tr><th>商品</th><th>单价</th><th>数量</th><th>积分</th><th>小计</th><th>操作</th></tr>
        <asp:Repeater ID="rptDtList" runat="server"><ItemTemplate>
        <tr><td><a href="<%# webIndex %>/goods-<%# Eval("goods_id") %>.aspx"><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></a></td>
            <td>￥<%# Eval("price") %></td>
            <td><input id="sum<%# Eval("id") %>" value="<%# Eval("quantity") %>" size="3" />
                <button onclick="return shop('a=upt_cart&id=<%# Eval("id") %>&sum=' + document.getElementById('sum<%# Eval("id") %>').value)">修改</button></td>
            <td><%# Eval("integral") %></td>
            <td>￥<%# Eval("money") %></td>
            <td><button onclick="return shop('a=del_cart&id=<%# Eval("id") %>')">删除</button></td></tr>
        </ItemTemplate></asp:Repeater>
    </table>
    <p>共 <%= goodsCount %> 种 <%= goodsQuantity %> 件商品，积分 <%= goodsIntegral %>，合计 ￥<%= goodsAmount %></p>
    <p><button onclick="return shop('a=del_cart&id=-1')">清空购物车</button> <a href="<%= webIndex %>/confirm.aspx">去结算</a></p>
    <p>客服：<%= showKefu ? "会员所属客服" : "指定客服" %></p>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
