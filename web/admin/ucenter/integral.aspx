<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.Pre_Integral" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>积分记录</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>积分记录</h1>
        <table border="1">
            <tr><th>编号</th><th>会员</th><th>积分</th><th>说明</th><th>时间</th></tr>
            <asp:Repeater ID="Repeater_admin" runat="server"><ItemTemplate>
            <tr><td><%# Eval("id") %></td><td><%# HttpUtility.HtmlEncode(Eval("username")) %></td><td><%# HttpUtility.HtmlEncode(Eval("info")) %></td><td><%# HttpUtility.HtmlEncode(Eval("remark")) %></td><td><%# Eval("create_time") %></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
        <p><asp:Literal ID="litPager" runat="server" /></p>
    </form>
</body>
</html>
