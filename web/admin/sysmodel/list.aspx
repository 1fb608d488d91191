<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_SysModel.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>内容模型</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx">添加模型</a></p>
        <table border="1">
            <tr><th>编号</th><th>名称</th><th>启用</th><th>文章路径</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("id") %></td>
                        <td><%# Eval("name") %></td>
                        <td><%# Eval("enable").ToString() == "1" ? "是" : "否" %></td>
                        <td><%# Eval("article_path") %></td>
                        <td>
                            <a href="setcurrentajax.aspx?id=<%# Eval("id") %>">设为当前</a> |
                            <a href="edit.aspx?id=<%# Eval("id") %>">编辑</a> |
                            <a href="setscript.aspx?id=<%# Eval("id") %>">脚本</a> |
                            <a href="../field/list.aspx?gid=<%# Eval("id") %>">扩展字段</a> |
                            <a href="../fieldsearch/list.aspx?gid=<%# Eval("id") %>">搜索字段</a> |
                            <a href="list.aspx?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('删除模型及其内容表？')">删除</a>
                        </td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
