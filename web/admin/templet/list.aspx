<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Templet.Pre_List" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>栏目模板</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1><%= channelName %> 的模板</h1>
        <p><a href="add.aspx?cid=<%= Request.QueryString["cid"] %>">添加模板</a> | <a href="manage.aspx">返回</a></p>
        <table>
            <tr><th>编号</th><th>类型</th><th>说明</th><th>模板文件</th><th>生成文件</th><th>启用</th><th>操作</th></tr>
            <asp:Repeater ID="rptStaticTemplets" runat="server" OnItemDataBound="rptStaticTemplets_ItemDataBound">
                <ItemTemplate>
                    <tr><td><%# Eval("id") %></td><td><asp:Literal ID="litType" runat="server" /></td><td><%# Eval("description") %></td>
                        <td><%# Eval("file_path") %></td><td><%# Eval("file_create_path") %><%# Eval("file_name") %><%# Eval("file_ext_name") %></td><td><%# Eval("enable") %></td>
                        <td><a href="edit.aspx?id=<%# Eval("id") %>&cid=<%# Eval("channel_id") %>">编辑</a> | <a href="list.aspx?t=delete&id=<%# Eval("id") %>&cid=<%# Eval("channel_id") %>" onclick="return confirm('确定删除？');">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
