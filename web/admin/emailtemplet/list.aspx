<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_EmailTemplet.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>邮件模板</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx">添加模板</a></p>
        <table>
            <tr><th>ID</th><th>模板名称</th><th>邮件标题</th><th>操作</th></tr>
            <asp:Repeater ID="Repeater_admin" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("id") %></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("tmpname").ToString()) %></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></td>
                        <td><a href="edit.aspx?id=<%# Eval("id") %>">修改</a>
                            <a href="?t=delete&id=<%# Eval("id") %>" onclick="return confirm('确定删除吗?')">删除</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
