<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_GroupPages.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>授权页列表</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="Add.aspx">添加授权页</a></p>
        <table border="1">
            <tr><th>选择</th><th>分组</th><th>页面名称</th><th>路径</th><th>授权代码</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server">
                <ItemTemplate>
                    <tr><td><asp:CheckBox ID="ID_list" runat="server" /><asp:HiddenField ID="hidid" runat="server" Value='<%# Eval("id") %>' /></td>
                        <td><%# Eval("group_name") %></td><td><%# Eval("page_name") %></td><td><%# Eval("page_path") %></td><td><%# Eval("code_no") %></td>
                        <td><a href="Edit.aspx?code_no=<%# Eval("code_no") %>">修改</a>
                            <a href="?t=delete&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <p><asp:ImageButton ID="ImageButton_all_del" runat="server" AlternateText="批量删除" OnClick="ImageButton_all_del_Click" /></p>
        <asp:Literal ID="litPager" runat="server" />
    </form>
</body>
</html>
