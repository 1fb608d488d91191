<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_App.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>插件管理</title>
</head>
<body>
    <form id="form1" runat="server">
        <table border="1">
            <tr><th>插件</th><th>程序集</th><th>版本</th><th>说明</th><th>状态</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("title") %></td><td><%# Eval("name") %></td><td><%# Eval("version") %></td><td><%# Eval("text") %></td>
                        <td><%# (string)Eval("setuped") == "true"
                            ? "已启用 <a href=\"?t=disable&amp;name=" + Eval("name") + "\" onclick=\"return confirm('停用会删除插件的数据表，确定吗?')\">停用</a>"
                            : "未启用 <a href=\"?t=enable&amp;name=" + Eval("name") + "\">启用</a>" %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
