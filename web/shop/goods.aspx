<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_Goods" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= HttpUtility.HtmlEncode(ViewData["title"].ToString()) %></title>
    <script src="/shop/shop.js"></script>
</head>
<body>
    <p><a href="<%= webIndex %>/index.aspx">首页</a> | <a href="<%= webIndex %>/shoppingcart.aspx">购物车</a></p>
    <h1><%= HttpUtility.HtmlEncode(ViewData["title"].ToString()) %></h1>
    <p><%= HttpUtility.HtmlEncode(ViewData.TryGetValueString("subtitle")) %></p>
    <p><%= GetImageFormat(ViewData.TryGetValueString("images"), "<img src=\"{0}\" alt=\"\" /> ", "") %></p>
    <p>价格：<%= showPrice ? "￥" + ViewData["ext_price"] + " 市场价：￥" + ViewData["ext_price_market"] : "会员可见" %>
        积分：<%= ViewData["ext_goods_integral"] %> 库存：<%= ViewData["ext_goods_count"] %> 已售：<%= ViewData["ext_buy_count"] %></p>
    <p>数量：<input id="sum" value="1" size="3" /> <button onclick="return shop('a=add_cart&id=<%= ViewData["id"] %>&sum=' + document.getElementById('sum').value, '<%= webIndex %>/shoppingcart.aspx')">加入购物车</button></p>
    <div><%= ViewData["contents"] %></div>
    <h2>新品上架</h2>
    <ul>
    <asp:Repeater ID="rptNewList" runat="server"><ItemTemplate>
        <li><a href="<%# webIndex %>/goods-<%# Eval("id") %>.aspx"><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></a></li>
    </ItemTemplate></asp:Repeater>
    </ul>
    <p>客服：<%= showKefu ? "会员所属客服" : "指定客服" %></p>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
