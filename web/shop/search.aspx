<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_Search" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>商品搜索</title>
</head>
<body>
    <p><a href="<%= webIndex %>/index.aspx">首页</a> | <a href="<%= webIndex %>/shoppingcart.aspx">购物车</a></p>
    <form method="get" action="search.aspx">
        <input name="q" value="<%= HttpUtility.HtmlAttributeEncode(keyString) %>" />
        <select name="p"><option value="">不限价格</option><option value="50">50元以下</option><option value="50-100">50-100元</option>
            <option value="101-200">101-200元</option><option value="201-300">201-300元</option><option value="300">300元以上</option></select>
        <input type="submit" value="搜索" /> <%= isLogined ? "" : "(按价格搜索请先登录)" %>
    </form>
    <ul>
    <asp:Repeater ID="rptDtList" runat="server"><ItemTemplate>
        <li><a href="<%# webIndex %>/goods-<%# Eval("id") %>.aspx"><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></a> <%# showPrice ? "￥" + Eval("ext_price") : "会员可见" %></li>
    </ItemTemplate></asp:Repeater>
    </ul>
    <p><%= ViewData["pagestr"] %></p>
    <h2>推荐商品</h2>
    <ul>
    <asp:Repeater ID="rptNewList" runat="server"><ItemTemplate>
        <li><a href="<%# webIndex %>/goods-<%# Eval("id") %>.aspx"><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></a></li>
    </ItemTemplate></asp:Repeater>
    </ul>
    <p>客服：<%= showKefu ? "会员所属客服" : "指定客服" %></p>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
