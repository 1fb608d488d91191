<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_Category" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>商品分类</title>
</head>
<body>
    <p><a href="<%= webIndex %>/index.aspx">首页</a><%= ViewData.TryGetValueString("navstr") %> | <a href="<%= webIndex %>/shoppingcart.aspx">购物车</a></p>
    <p>分类：<% foreach (System.Data.DataRow c in GetCategory().Rows) { %><a href="<%= webIndex %>/category-<%= c["id"] %>.aspx"><%= HttpUtility.HtmlEncode(c["title"].ToString()) %></a> <% } %></p>
    <ul>
    <asp:Repeater ID="rptDtList" runat="server"><ItemTemplate>
        <li><a href="<%# webIndex %>/goods-<%# Eval("id") %>.aspx"><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></a> <%# showPrice ? "￥" + Eval("ext_price") : "会员可见" %></li>
    </ItemTemplate></asp:Repeater>
    </ul>
    <p><%= ViewData.TryGetValueString("pagestr") %></p>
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
