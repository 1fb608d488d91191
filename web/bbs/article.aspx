<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Bbs.Web.Pre_Article" %>
<%@ Import Namespace="System.Data" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>论坛帖子</title>
</head>
<body>
<% if (bbsModel != null && bbsModel.state != 0) {
    int userId = Request.QueryString["my"] == "1" ? GetUserId() : 0;
    string query = userId > 0 ? "my=1&amp;" : "";
    int topicCount, replyCount;
    DataTable topics = GetTopicList(userId, "id desc", out topicCount);
    DataTable replies = GetReplyListt(userId, "id desc", out replyCount);
    DataTable sections = GetSectionList();
    int page = Math.Max(currPageIndex, 1); %>
    <p><a href="index.aspx">论坛首页</a> | <a href="article.aspx">最新帖子</a> | <a href="article.aspx?my=1">我的帖子</a></p>
    <% if (Request.QueryString["my"] == "1" && userId == 0) { %><p><a href="index.aspx">登录</a>后查看我的帖子</p><% } %>
    <h2>主题（<%= topicCount %>）</h2>
    <ul>
    <% foreach (DataRow r in topics.Rows) { DataRow[] s = sections.Select("id=" + r["section_id"]); %>
        <li>[<%= s.Length > 0 ? s[0]["title"] : "" %>] <a href="thread-<%= r["id"] %>-1.aspx"><%= r["title"] %></a> <%= GetPages(r["id"].ToString(), r["reply_count"].ToString(), "<a href=\"thread-{0}-{1}.aspx\">{1}</a> ") %> <%= GetTimeString(r["addtime"].ToString()) %></li>
    <% } %>
    </ul>
    <h2>回复（<%= replyCount %>）</h2>
    <ul>
    <% foreach (DataRow r in replies.Rows) { %>
        <li><a href="redirect.aspx?goto=currpost&amp;fid=<%= r["topic_id"] %>&amp;rid=<%= r["id"] %>&amp;torid=r<%= r["id"] %>"><%= r["title"] %></a> <%= GetTimeString(r["addtime"].ToString()) %></li>
    <% } %>
    </ul>
    <p><% if (page > 1) { %><a href="article.aspx?<%= query %>page=<%= page - 1 %>">上一页</a> <% } %>
        <% if (page * topicPageSize < topicCount || page * replyPageSize < replyCount) { %><a href="article.aspx?<%= query %>page=<%= page + 1 %>">下一页</a><% } %></p>
    <p><%= ViewData["copyright"] %></p>
<% } %>
</body>
</html>
