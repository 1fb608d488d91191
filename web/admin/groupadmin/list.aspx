<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_GroupAdmin.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>管理组列表</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="Add.aspx">添加管理组</a></p>
        <table border="1">
            <tr><th>名称</th><th>标识</th><th>只读</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("name") %></td><td><%# Eval("power") %></td><td><%# Eval("page_readonly").ToString() == "1" ? "是" : "否" %></td>
                        <td><a href="Edit.aspx?power=<%# Eval("power") %>">修改</a> <a href="SetMenu.aspx?power=<%# Eval("power") %>">菜单</a>
                            <a href="?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
