<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Bbs.Web.Pre_Forum" %>
<%@ Import Namespace="System.Data" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>论坛</title>
</head>
<body>
<% if (bllSection != null) { int recordCount; DataTable topics = GetTopicList(out recordCount); %>
    <p><a href="index.aspx">论坛首页</a>
    <% foreach (DataRow s in GetSectionList().Rows) { %> | <a href="forum-<%= s["id"] %>-1.aspx"><%= s["title"] %></a><% } %></p>
    <% if (sectionInfo != null) { %>
    <h1><%= sectionInfo.title %></h1>
    <p><%= sectionInfo.description %> 版主：<%= GetUserNames("{0} ") %> <a href="forum-<%= sectionId %>-1.aspx?by=1">按最新排序</a></p>
    <% } %>
    <form method="post" action="ajax.ashx">
        <input type="hidden" name="cid" value="<%= sectionId %>" />
        <table border="1">
            <tr><th>主题</th><th>作者</th><th>回复/查看</th><th>最后回复</th></tr>
            <% foreach (DataRow r in GetTopicStickList().Rows) { %>
            <tr><td>[置顶] <a href="thread-<%= r["id"] %>-1.aspx"><%= r["title"] %></a></td><td><%= r["nickname"] %></td><td><%= r["reply_count"] %>/<%= r["hits"] %></td><td><%= r["last_reply_user"] %></td></tr>
            <% } %>
            <% foreach (DataRow r in topics.Rows) { %>
            <tr>
                <td><%= GetCheckboxTopic(r["id"].ToString(), "<input type=\"checkbox\" name=\"idarr\" value=\"{0}\" />") %>
                    <%= r["stick"].ToString() == "1" ? "[置顶]" : "" %><%= r["commend"].ToString() == "1" ? "[推荐]" : "" %>
                    <a href="thread-<%= r["id"] %>-1.aspx"><%= r["title"] %></a> <%= GetPages(r["id"].ToString(), r["reply_count"].ToString(), "<a href=\"thread-{0}-{1}.aspx\">{1}</a> ") %></td>
                <td><%= r["nickname"] %><br /><%= GetTimeString(r["addtime"].ToString()) %></td>
                <td><%= r["reply_count"] %>/<%= r["hits"] %></td>
                <td><a href="redirect.aspx?goto=lastpost&amp;fid=<%= r["id"] %>"><%= r["last_reply_user"] %> <%= GetTimeString(r["last_reply_time"].ToString()) %></a></td>
            </tr>
            <% } %>
        </table>
        <% if (isManager) { %>
        <p><select name="a"><option value="stk_topic">置顶</option><option value="cmd_topic">推荐</option><option value="del_topic">删除</option></select>
            <select name="value"><option value="true">是</option><option value="false">否</option></select> <input type="submit" value="管理选中主题" /></p>
        <% } %>
    </form>
    <p><%= GetPageString(recordCount) %></p>
    <% if (IsLogined()) { %>
    <form method="post" action="ajax.ashx?a=add_topic">
        <input type="hidden" name="cid" value="<%= sectionId %>" />
        <p>标题：<input name="title" /></p>
        <p><textarea name="content" rows="6" cols="60"></textarea></p>
        <% if (bbsModel.verify_imager == 1) { %><p>验证码：<input name="rnd" /> <img src="/tools/verifyimager.ashx" alt="验证码" /></p><% } %>
        <p><input type="submit" value="发表主题" /></p>
    </form>
    <% } else { %>
    <p><a href="index.aspx">登录</a>后可发表主题</p>
    <% } %>
    <p><%= ViewData["copyright"] %></p>
<% } %>
</body>
</html>
