<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.GradeList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>会员等级</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>会员等级</h1>
        <p><a href="setgrade.aspx?t=add">添加等级</a></p>
        <table border="1">
            <tr><th>编号</th><th>等级</th><th>名称</th><th>操作</th></tr>
            <asp:Repeater ID="Repeater_admin" runat="server"><ItemTemplate>
            <tr><td><%# Eval("id") %></td><td><%# Eval("grade") %></td><td><%# HttpUtility.HtmlEncode(Eval("grade_name")) %></td>
                <td><a href="setgrade.aspx?t=edit&amp;id=<%# Eval("id") %>">修改</a> <a href="setgrade.aspx?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
    </form>
</body>
</html>
