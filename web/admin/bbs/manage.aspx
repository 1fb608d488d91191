<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Bbs.Web.Manage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>论坛版块</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>论坛版块</h1>
        <p><a href="setsection.aspx?t=add">添加版块</a></p>
        <asp:Repeater ID="rptStaticTemplets" runat="server" OnItemDataBound="rptStaticTemplets_ItemDataBound">
            <ItemTemplate>
                <div><asp:Literal ID="litFirst" runat="server" /> <asp:Label ID="labName" runat="server" Text='<%# Eval("title") %>' />
                    (排序 <%# Eval("order") %>，版主 <%# Eval("user_names") %>)
                    <a href="setsection.aspx?t=add&amp;id=<%# Eval("id") %>">添加下级</a>
                    <a href="setsection.aspx?t=edit&amp;id=<%# Eval("id") %>">修改</a>
                    <a href="setsection.aspx?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('删除版块？');">删除</a>
                    <a href="/bbs/forum-<%# Eval("id") %>-1.aspx" target="_blank">浏览</a><asp:Literal ID="litHasTemplet" runat="server" /></div>
            </ItemTemplate>
        </asp:Repeater>
    </form>
</body>
</html>
