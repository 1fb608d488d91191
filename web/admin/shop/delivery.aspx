<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_Delivery" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>配送方式</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="setdelivery.aspx?t=add">添加配送方式</a></p>
        <table>
            <tr><th>ID</th><th>标识</th><th>名称</th><th>运费</th><th>状态</th><th>说明</th><th>操作</th></tr>
            <asp:Repeater ID="Repeater_admin" runat="server"><ItemTemplate>
            <tr><td><%# Eval("id") %></td><td><%# HttpUtility.HtmlEncode(Eval("key").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("name").ToString()) %></td>
                <td><%# Eval("fare") %></td><td><%# Eval("enable").ToString() == "1" ? "启用" : "禁用" %></td><td><%# HttpUtility.HtmlEncode(Eval("description").ToString()) %></td>
                <td><a href="setdelivery.aspx?t=edit&amp;id=<%# Eval("id") %>">修改</a>
                    <a href="setdelivery.aspx?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除吗?')">删除</a></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
    </form>
</body>
</html>
