<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Channel.List" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>栏目管理</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx">添加根栏目</a> | <a href="list.aspx?orderby=order">按排序</a> | <a href="list.aspx?orderby=no_list">按结构</a></p>
        <table border="1">
            <tr><th>栏目</th><th>编号</th><th>模型</th><th>排序</th><th>操作</th></tr>
            <asp:Repeater ID="rptMenuList" runat="server" OnItemDataBound="rptMenuList_ItemDataBound" OnItemCommand="rptMenuList_ItemCommand">
                <ItemTemplate>
                    <tr>
                        <td><asp:Literal ID="litFirst" runat="server" /><asp:Label ID="labName" runat="server" Text='<%# Eval("title") %>' /></td>
                        <td><%# Eval("no") %></td>
                        <td><%# GetSysModelName(Eval("sys_model_id").ToString()) %></td>
                        <td><%# Eval("order") %> <a href="list.aspx?order=up&amp;id=<%# Eval("id") %>">上移</a> <a href="list.aspx?order=down&amp;id=<%# Eval("id") %>">下移</a></td>
                        <td>
                            <a href="add.aspx?pid=<%# Eval("id") %>">添加子栏目</a> |
                            <a href="edit.aspx?id=<%# Eval("id") %>">编辑</a> |
                            <a href="seting.aspx?id=<%# Eval("id") %>">扩展表单</a> |
                            <%# Eval("is_single").ToString() == "1" ? "<a href=\"update.aspx?id=" + Eval("id") + "\">单页内容</a> |" : "" %>
                            <asp:HiddenField ID="hidId" runat="server" Value='<%# Eval("id") %>' />
                            <asp:Button ID="btnDelete" runat="server" CommandName="btnDelete" Text="删除" OnClientClick="return confirm('删除栏目及其子栏目？')" />
                        </td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
