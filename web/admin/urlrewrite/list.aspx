<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_UrlRewrite.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>URL重写规则</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx">添加规则</a></p>
        <table border="1">
            <tr><th>名称</th><th>匹配</th><th>页面</th><th>参数</th><th>保留参数</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("name") %></td><td><%# Eval("pattern") %></td><td><%# Eval("page") %></td><td><%# Eval("querystring") %></td><td><%# Eval("requestargs") %></td>
                        <td><a href="edit.aspx?name=<%# HttpUtility.UrlEncode(Convert.ToString(Eval("name"))) %>">修改</a> |
                            <a href="?t=delete&amp;name=<%# HttpUtility.UrlEncode(Convert.ToString(Eval("name"))) %>" onclick="return confirm('确定删除吗?')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
