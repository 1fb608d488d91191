<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Field.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>扩展字段</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx?gid=<%: Request.QueryString["gid"] %>">添加字段</a> | <a href="../sysmodel/list.aspx">内容模型</a></p>
        <table border="1">
            <tr><th>标题</th><th>字段</th><th>字段类型</th><th>长度</th><th>控件类型</th><th>排序</th><th>操作</th></tr>
            <asp:Repeater ID="Repeater_admin" runat="server" OnItemDataBound="Repeater_admin_ItemDataBound">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("title") %></td>
                        <td><%# Eval("column") %></td>
                        <td><asp:Literal ID="litColtype" runat="server" /></td>
                        <td><%# Eval("length") %></td>
                        <td><asp:Literal ID="litHtmltype" runat="server" /></td>
                        <td><%# Eval("order") %></td>
                        <td><a href="edit.aspx?id=<%# Eval("id") %>&amp;gid=<%# Eval("sys_model_id") %>">编辑</a> |
                            <a href="list.aspx?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('删除字段及内容表中的列？')">删除</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
