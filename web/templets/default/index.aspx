<%@ Page Language="C#" Inherits="QuareNor.Cms.Page.SitePager" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="QuareNor.Cms.Custom" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= WebConfig.SiteName %></title>
</head>
<body>
    <h1><%= WebConfig.SiteName %></h1>
    <ul>
<% foreach (DataRow dr in new QuareNor.Cms.BLL.Article().GetList(WebConfig.DefaultSysModelId, 10, " order by id desc").Rows) { %>
        <li><a href="/detail-<%= dr["id"] %>.aspx"><%= dr["title"] %></a> <%= dr["addtime"] %></li>
<% } %>
    </ul>
    <form action="/search.aspx"><input type="hidden" name="gid" value="<%= WebConfig.DefaultSysModelId %>" /><input name="word" /> <input type="submit" value="搜索" /></form>
</body>
</html>
