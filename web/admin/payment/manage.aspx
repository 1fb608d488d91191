<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Payment.Web.Pre_Flow" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>账户流水</title>
</head>
<body>
    <h1>账户流水</h1>
    <p><a href="setpayment.aspx?t=add">添加支付方式</a></p>
    <table border="1">
        <tr><th>编号</th><th>标识</th><th>名称</th><th>状态</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater_payment" runat="server"><ItemTemplate>
        <tr><td><%# Eval("id") %></td><td><%# HttpUtility.HtmlEncode(Eval("key")) %></td><td><%# HttpUtility.HtmlEncode(Eval("name")) %></td><td><%# Eval("enable").ToString() == "1" ? "启用" : "禁用" %></td>
            <td><a href="setpayment.aspx?t=edit&amp;id=<%# Eval("id") %>">修改</a> <a href="setpayment.aspx?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除吗？')">删除</a></td></tr>
        </ItemTemplate></asp:Repeater>
    </table>
    <table border="1">
        <tr><th>编号</th><th>流水号</th><th>会员</th><th>收支</th><th>金额</th><th>说明</th><th>时间</th></tr>
        <asp:Repeater ID="Repeater_admin" runat="server"><ItemTemplate>
        <tr><td><%# Eval("id") %></td><td><%# Eval("no") %></td><td><%# HttpUtility.HtmlEncode(Eval("username")) %></td><td><%# Eval("direction").ToString() == "1" ? "收入" : "支出" %></td>
            <td><%# Eval("money_operate") %></td><td><%# HttpUtility.HtmlEncode(Eval("remark")) %></td><td><%# Eval("create_time") %></td></tr>
        </ItemTemplate></asp:Repeater>
    </table>
    <p><asp:Literal ID="litPager" runat="server" /></p>
</body>
</html>
