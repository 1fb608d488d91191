<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_User.LogList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>会员日志</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>动作：<asp:TextBox ID="txtAction" runat="server" />
            <input type="button" value="搜索" onclick="location.href='?action='+encodeURIComponent(document.getElementById('txtAction').value)" /></p>
        <table border="1">
            <tr><th></th><th>用户名</th><th>动作</th><th>IP</th><th>时间</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr><td><asp:HiddenField ID="hidid" runat="server" Value='<%# Eval("id") %>' /><asp:CheckBox ID="ID_list" runat="server" /></td>
                        <td><%# Eval("username") %></td><td><%# Eval("action") %></td><td><%# Eval("ipcode") %></td><td><%# Eval("logintime") %></td>
                        <td><a href="?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除吗?')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <p><asp:ImageButton ID="ImageButton_all_del" runat="server" ImageUrl="../images/no.png" AlternateText="删除选中" OnClick="ImageButton_all_del_Click" OnClientClick="return confirm('确定删除选中的日志吗?')" />
            <asp:Literal ID="litPager" runat="server" /></p>
    </form>
</body>
</html>
