<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web._Search" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>搜索：<%= ViewData["word"] %></title>
</head>
<body>
    <form action="/search.aspx"><input type="hidden" name="gid" value="<%= ViewData["gid"] %>" /><input name="word" value="<%= ViewData["word"] %>" /> <input type="submit" value="搜索" /></form>
    <p>共 <%= ViewData["recordcount"] %> 条</p>
    <ul><%= GetRecordList(LoadControlPage("searchitem.htm")) %></ul>
    <p><%= ViewData["pagestr"] %></p>
</body>
</html>
