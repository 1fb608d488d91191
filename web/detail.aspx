<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web._Detail" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= ViewData["title"] %></title>
</head>
<body>
    <h1><%= ViewData["title"] %></h1>
    <p><%= ViewData["addtime"] %></p>
    <div><%= ViewData["contents"] %></div>
    <p>上一篇：<%= ViewData["prevlink"] %> 下一篇：<%= ViewData["nextlink"] %></p>
    <p><a href="/comment-<%= ViewData["id"] %>-1.aspx">评论</a></p>
    <form method="post" action="/tools/ajax.ashx?a=add_comment">
        <input type="hidden" name="gid" value="<%= ViewData["gid"] %>" />
        <input type="hidden" name="aid" value="<%= ViewData["id"] %>" />
        <p><textarea name="content" rows="6" cols="60"></textarea></p>
        <p><input type="submit" value="发表评论" /></p>
    </form>
</body>
</html>
