<%@ Page Language="C#" Inherits="QuareNor.Cms.Page.SitePager" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="QuareNor.Cms.BLL" %>
<%
    int cid, page, count;
    int.TryParse(GetRequest("cid"), out cid);
    int.TryParse(GetRequest("page"), out page);
    DataTable dt = new Article().GetList(Channel.GetSysModelId(cid), 15, page, " and channel_id=" + cid, "id desc", out count);
    DataRow tpl = new Templet().GetList(cid, 2, -1).Rows[0];
%>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= Channel.GetTitle(cid) %></title>
</head>
<body>
    <h1><%= Channel.GetTitle(cid) %></h1>
    <ul>
<% foreach (DataRow dr in dt.Rows) { %>
        <li><a href="/detail-<%= dr["id"] %>.aspx"><%= dr["title"] %></a> <%= dr["addtime"] %></li>
<% } %>
    </ul>
    <p><%= QuareNor.Common.Pager.Pagination(count, 15, page, tpl["file_create_path"] + "" + tpl["file_name"] + "-{0}" + tpl["file_ext_name"]) %></p>
</body>
</html>
