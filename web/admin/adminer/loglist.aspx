<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Adminer.LogList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>管理员日志</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>操作：<asp:TextBox ID="txtAction" runat="server" />
            <input type="button" value="搜索" onclick="location='?action='+encodeURIComponent(document.getElementById('txtAction').value)" /></p>
        <table border="1">
            <tr><th>选择</th><th>用户名</th><th>操作</th><th>IP</th><th>来源</th><th>时间</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr><td><asp:CheckBox ID="ID_list" runat="server" /><asp:HiddenField ID="hidid" runat="server" Value='<%# Eval("id") %>' /></td>
                        <td><%# Eval("username") %></td><td><%# Eval("action") %></td><td><%# Eval("ipcode") %></td>
                        <td><%# Eval("fromurl") %></td><td><%# Eval("addtime") %></td>
                        <td><a href="?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <p><asp:ImageButton ID="ImageButton_all_del" runat="server" AlternateText="批量删除" OnClick="ImageButton_all_del_Click" /></p>
        <asp:Literal ID="litPager" runat="server" />
    </form>
</body>
</html>
