<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Bbs.Web.Pre_Thread" %>
<%@ Import Namespace="System.Data" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>论坛</title>
</head>
<body>
<% if (drReply != null) { int recordCount, floor; DataTable replies = GetReplyList(out recordCount, out floor); %>
    <p><a href="index.aspx">论坛首页</a>
    <% foreach (DataRow s in GetSectionList().Rows) { %> | <a href="forum-<%= s["id"] %>-1.aspx"><%= s["title"] %></a><% } %></p>
    <p>版块：<a href="forum-<%= sectionInfo.id %>-1.aspx"><%= sectionInfo.title %></a> 版主：<%= GetUserNames("{0} ") %>
        <a href="redirect.aspx?goto=prevpage&amp;cid=<%= sectionInfo.id %>&amp;fid=<%= topicId %>">上一主题</a>
        <a href="redirect.aspx?goto=nextpage&amp;cid=<%= sectionInfo.id %>&amp;fid=<%= topicId %>">下一主题</a>
        <a href="redirect.aspx?goto=lastpost&amp;fid=<%= topicId %>">最后一页</a></p>
    <h1><%= drReply["title"] %></h1>
    <p><%= drReply["nickname"] %> <%= GetStarLevel(drReply["grade"].ToString(), "<span title=\"{0}\">★</span>") %> 积分 <%= drReply["integral"] %> 主题 <%= drReply["topic_count"] %>
        发表于 <%= GetSubTimeString(drReply["addtime"].ToString()) %> 查看 <%= drReply["hits"] %> 回复 <%= drReply["reply_count"] %>
        <a href="/admin/bbs/settopic.aspx?id=<%= topicId %>">编辑</a></p>
    <div><%= drReply["content"] %></div>
    <% foreach (DataRow r in replies.Rows) { %>
    <div id="r<%= r["id"] %>">
        <p><%= floor++ %>楼 <%= r["nickname"] %> <%= GetTimeString(r["addtime"].ToString()) %>
            <a href="redirect.aspx?goto=currpost&amp;fid=<%= topicId %>&amp;rid=<%= r["id"] %>&amp;torid=r<%= r["id"] %>">链接</a>
            <a href="/admin/bbs/setreply.aspx?id=<%= r["id"] %>">管理员回复</a></p>
        <div><%= r["content"] %></div>
    </div>
    <% } %>
    <p><%= GetPageString(recordCount) %></p>
    <% if (IsLogined()) { %>
    <form method="post" action="ajax.ashx?a=add_reply">
        <input type="hidden" name="cid" value="<%= sectionInfo.id %>" />
        <input type="hidden" name="aid" value="<%= topicId %>" />
        <p>引用：<select name="rid"><option value="0">不引用</option><% foreach (DataRow r in replies.Rows) { %><option value="<%= r["id"] %>"><%= r["nickname"] %> <%= r["id"] %></option><% } %></select></p>
        <p>标题：<input name="title" /></p>
        <p><textarea name="content" rows="6" cols="60"></textarea></p>
        <% if (bbsModel.verify_imager == 1) { %><p>验证码：<input name="rnd" /> <img src="/tools/verifyimager.ashx" alt="验证码" /></p><% } %>
        <p><input type="submit" value="回复" /></p>
    </form>
    <% } %>
    <p><%= ViewData["copyright"] %></p>
<% } %>
</body>
</html>
