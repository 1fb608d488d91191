<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Attachment.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>附件管理</title>
</head>
<body>
    <form method="get" action="list.aspx">
        标题：<input type="text" name="keyword" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" /> <input type="submit" value="搜索" />
    </form>
    <form id="form1" runat="server">
        <table>
            <tr><th>ID</th><th>标题</th><th>文件</th><th>类型</th><th>大小</th><th>时间</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr><td><asp:CheckBox ID="ID_list" runat="server" /><asp:Label ID="Label_id" runat="server" Text='<%# Eval("id") %>' /></td>
                        <td><%# Eval("title") %></td><td><%# Eval("file_path") %></td><td><%# Eval("file_type") %></td>
                        <td><%# Eval("file_size") %></td><td><%# Eval("addtime") %></td>
                        <td><a href="list.aspx?t=delete&id=<%# Eval("id") %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <p>选中项：<asp:ImageButton ID="ImageButton_all_del" runat="server" ImageUrl="../images/no.png" AlternateText="删除" OnClick="ImageButton_all_del_Click" /></p>
        <p><asp:Literal ID="litPager" runat="server" /></p>
    </form>
</body>
</html>
