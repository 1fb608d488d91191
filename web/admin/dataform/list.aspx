<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_DataForm.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>自定义表单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx">添加表单</a></p>
        <table>
            <tr><th>ID</th><th>表单名称</th><th>数据表</th><th>状态</th><th>操作</th></tr>
            <asp:Repeater ID="Repeater_admin" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("id") %></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></td>
                        <td><%# Eval("table_name") %></td>
                        <td><%# Eval("state").ToString() == "1" ? "启用" : "禁用" %></td>
                        <td><a href="manage.aspx?fid=<%# Eval("id") %>">数据</a>
                            <a href="adddata.aspx?fid=<%# Eval("id") %>">添加数据</a>
                            <a href="edit.aspx?id=<%# Eval("id") %>">修改</a>
                            <a href="?t=delete&id=<%# Eval("id") %>" onclick="return confirm('确定删除吗?')">删除</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
