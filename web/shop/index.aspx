<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_Index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>商城首页</title>
</head>
<body>
    <p><a href="<%= webIndex %>/index.aspx">首页</a> | <a href="<%= webIndex %>/shoppingcart.aspx">购物车</a> | <a href="/ucenter/order/admin.aspx">我的订单</a></p>
    <form method="get" action="<%= webIndex %>/search.aspx"><input name="q" /> <input type="submit" value="搜索" /></form>
    <p>分类：<% foreach (System.Data.DataRow c in GetCategory().Rows) { %><a href="<%= webIndex %>/category-<%= c["id"] %>.aspx"><%= HttpUtility.HtmlEncode(c["title"].ToString()) %></a> <% } %></p>
    <h2>最新商品</h2>
    <ul>
    <% foreach (System.Data.DataRow g in GetGoodsList(20, -1, -1, -1, true).Rows) { %>
        <li><a href="<%= webIndex %>/goods-<%= g["id"] %>.aspx"><%= HttpUtility.HtmlEncode(g["title"].ToString()) %></a> <%= showPrice ? "￥" + g["ext_price"] : "会员可见" %></li>
    <% } %>
    </ul>
    <p>客服：<%= showKefu ? "会员所属客服" : "指定客服" %></p>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
