<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Adminer.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>管理员列表</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>管理组：<asp:DropDownList ID="ddlMenu" runat="server" onchange="location='?power='+encodeURIComponent(this.value)" /> <a href="Add.aspx">添加管理员</a></p>
        <table border="1">
            <tr><th>选择</th><th>用户名</th><th>管理组</th><th>QQ</th><th>E-mail</th><th>登录时间</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server" OnItemDataBound="rptAdmin_ItemDataBound">
                <ItemTemplate>
                    <tr><td><asp:CheckBox ID="ID_list" runat="server" /><asp:HiddenField ID="hidid" runat="server" Value='<%# Eval("id") %>' /></td>
                        <td><%# Eval("username") %></td><td><asp:Literal ID="litPower" runat="server" /></td>
                        <td><%# Eval("qq") %></td><td><%# Eval("email") %></td><td><%# Eval("logintime") %></td>
                        <td><a href="Edit.aspx?username=<%# Server.UrlEncode(Eval("username").ToString()) %>">修改</a>
                            <a href="?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <p><asp:ImageButton ID="ImageButton_all_del" runat="server" AlternateText="批量删除" OnClick="ImageButton_all_del_Click" /></p>
        <asp:Literal ID="litPager" runat="server" />
    </form>
</body>
</html>
