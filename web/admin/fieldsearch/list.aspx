<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_FieldSearch.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>搜索字段</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx?gid=<%: Request.QueryString["gid"] %>">添加搜索字段</a> | <a href="../sysmodel/list.aspx">内容模型</a></p>
        <table border="1">
            <tr><th>标题</th><th>字段</th><th>类型</th><th>条件</th><th>默认值</th><th>操作</th></tr>
            <asp:Repeater ID="Repeater_admin" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("title") %></td>
                        <td><%# Eval("column") %></td>
                        <td><%# Eval("type_text") %></td>
                        <td><%# Eval("symbol_text") %></td>
                        <td><%# Eval("default_value") %></td>
                        <td><a href="edit.aspx?id=<%# Eval("id") %>&amp;gid=<%# Eval("sys_model_id") %>">编辑</a> |
                            <a href="list.aspx?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('删除搜索字段？')">删除</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
