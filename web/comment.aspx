<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web._Comment" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>评论：<%= ViewData["title"] %></title>
</head>
<body>
    <h1>评论：<a href="/detail-<%= ViewData["aid"] %>.aspx"><%= ViewData["title"] %></a></h1>
    <ul>
        <asp:Repeater ID="rptList" runat="server">
            <ItemTemplate><li><%# Eval("username") %> <%# Eval("addtime") %>：<%# Eval("content") %></li></ItemTemplate>
        </asp:Repeater>
    </ul>
    <p><%= ViewData["pagestr"] %></p>
</body>
</html>
