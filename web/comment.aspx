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
    <form method="post" action="/tools/ajax.ashx?a=add_comment">
        <input type="hidden" name="gid" value="<%= ViewData["gid"] %>" />
        <input type="hidden" name="aid" value="<%= ViewData["aid"] %>" />
        <p><textarea name="content" rows="6" cols="60"></textarea></p>
        <p><input type="submit" value="发表评论" /></p>
    </form>
</body>
</html>
