<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Comment.Admin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>评论管理</title>
</head>
<body>
    <form method="get" action="admin.aspx">
        文章ID或标题：<input name="keyword" type="text" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" />
        <label><input name="isexact" type="checkbox" value="1" <%= isexact == "1" ? "checked=\"checked\"" : "" %> />精确</label>
        <label><input name="islocked" type="checkbox" value="1" <%= islocked == "1" ? "checked=\"checked\"" : "" %> />未审核</label>
        <input type="submit" value="搜索" />
    </form>
    <form id="form1" runat="server">
        <table>
            <tr><th></th><th>ID</th><th>文章</th><th>评论人</th><th>内容</th><th>状态</th><th>支持</th><th>时间</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><asp:CheckBox ID="ID_list" runat="server" /></td>
                        <td><asp:Label ID="labId" runat="server" Text='<%# Eval("id") %>' /></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %> (<%# Eval("article_id") %>)</td>
                        <td><%# HttpUtility.HtmlEncode(Eval("username").ToString()) %></td>
                        <td><%# Eval("content") %></td>
                        <td><%# Eval("locked").ToString() == "1" ? "未审核" : "已审核" %></td>
                        <td><%# Eval("tip") %></td>
                        <td><%# Eval("addtime") %></td>
                        <td><a href="edit.aspx?id=<%# Eval("id") %>">回复</a>
                            <a href="?t=updatetip&id=<%# Eval("id") %>&value=0">清零支持</a>
                            <a href="?t=delete&id=<%# Eval("id") %>" onclick="return confirm('确定删除吗?')">删除</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <asp:ImageButton ID="ImageButton_all_del" runat="server" AlternateText="删除所选" OnClick="ImageButton_all_del_Click" />
        <asp:ImageButton ID="ImageButton_all_unlock" runat="server" AlternateText="审核所选" OnClick="ImageButton_all_unlock_Click" />
        <div><asp:Literal ID="litPager" runat="server" /></div>
    </form>
</body>
</html>
