<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Bbs.Web.Pre_Index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>论坛</title>
</head>
<body>
    <form id="form1" runat="server">
    <% if (bllSection != null) { %>
        <p><a href="index.aspx">论坛首页</a>
            <asp:Repeater ID="rptNav" runat="server"><ItemTemplate> | <a href="index.aspx?cid=<%# Eval("id") %>"><%# Eval("title") %></a></ItemTemplate></asp:Repeater>
            | <a href="article.aspx">最新帖子</a> | <a href="article.aspx?my=1">我的帖子</a></p>
        <p>今日主题 <%= bllSection.GetTopicTodayCount() %>，今日回复 <%= bllSection.GetReplyTodayCount() %>，昨日主题 <%= bllSection.GetTopicYesterdayCount() %>，主题 <%= bllSection.GetTopicCount() %>，回复 <%= bllSection.GetReplyCount() %></p>
        <asp:Repeater ID="rptList" runat="server" OnItemDataBound="rptList_ItemDataBound">
            <ItemTemplate>
                <h2><a href="index.aspx?cid=<%# Eval("id") %>"><%# Eval("title") %></a></h2>
                <table border="1">
                    <tr><th>版块</th><th>版主</th><th>主题</th><th>今日</th><th>最后发表</th></tr>
                    <asp:Repeater ID="rptBoard" runat="server">
                        <ItemTemplate>
                            <tr>
                                <td><a href="forum-<%# Eval("id") %>-1.aspx"><%# Eval("title") %></a><br /><%# Eval("description") %></td>
                                <td><%# GetUserString(Eval("user_names").ToString(), "{0} ") %></td>
                                <td><%# bllSection.GetTopicCount(GetSectionId(Eval("id").ToString())) %></td>
                                <td><%# GetTodayCount(Eval("id").ToString()) %></td>
                                <td><%# Eval("last_topic_id").ToString() == "0" ? "" : "<a href=\"thread-" + Eval("last_topic_id") + "-1.aspx\">" + Eval("last_topic_title") + "</a> " + Eval("last_topic_user") + " " + GetTimeString(Eval("last_topic_time").ToString()) %></td>
                            </tr>
                        </ItemTemplate>
                    </asp:Repeater>
                </table>
            </ItemTemplate>
        </asp:Repeater>
        <p>在线 <%= onlineCount %> 人：会员 <%= onlineUserCount %>，游客 <%= guestCount %></p>
        <p>在线会员：<%= GetOnlineList("<span title=\"等级{0}\">{1}</span> ") %></p>
        <p>会员等级：<%= GetUserListIcon("<span>{0} {1}</span> ") %></p>
        <ul><li><%= GetFriendLink() %></li></ul>
        <p><%= ViewData["copyright"] %></p>
    <% } %>
    </form>
    <form method="post" action="ajax.ashx?a=log_user">
        <p>会员登录：<input name="userName" /> <input name="password" type="password" />
            <label><input name="persistent" type="checkbox" value="true" />记住我</label> <input type="submit" value="登录" /></p>
    </form>
</body>
</html>
