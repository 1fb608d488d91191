<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.FckTemplets" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑器模板</title>
</head>
<body>
    <form id="form1" runat="server">
        <table border="1">
            <tr><th>#</th><th>标题</th><th>图片</th><th>描述</th><th>HTML</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("id") %></td><td><%# Eval("title") %></td><td><%# Eval("image") %></td><td><%# Eval("description") %></td>
                        <td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("html"))) %></td>
                        <td><a href="?action=delete&amp;title=<%# HttpUtility.UrlEncode(Convert.ToString(Eval("title"))) %>" onclick="return confirm('确定删除吗?')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <p><a href="?action=restore" onclick="return confirm('确定还原为默认模板吗?')">还原默认模板</a></p>
    </form>
    <form method="get" action="fcktemplets.aspx">
        <p><select name="action"><option value="add">添加</option><option value="edit">按标题修改</option></select>
            标题：<input type="text" name="title" /> 图片：<input type="text" name="image" /> 描述：<input type="text" name="description" /></p>
        <p>HTML：<textarea name="html" rows="6" cols="60"></textarea></p>
        <p><input type="submit" value="提交" /></p>
    </form>
</body>
</html>
