<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_FriendLink.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>友情链接</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx">添加</a> 分类：<asp:DropDownList ID="ddlMenu" runat="server" onchange="location.href = '?class_id=' + this.value" /></p>
        <table>
            <tr><th></th><th>ID</th><th>分类</th><th>文字</th><th>链接</th><th>排序</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server" OnItemDataBound="rptAdmin_ItemDataBound">
                <ItemTemplate>
                    <tr>
                        <td><asp:CheckBox ID="ID_list" runat="server" /><asp:HiddenField ID="hidid" runat="server" Value='<%# Eval("id") %>' /></td>
                        <td><%# Eval("id") %></td>
                        <td><asp:Label ID="Label_name" runat="server" /></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("text").ToString()) %></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("target_url").ToString()) %></td>
                        <td><%# Eval("order") %></td>
                        <td><a href="edit.aspx?id=<%# Eval("id") %>">修改</a>
                            <a href="?t=delete&id=<%# Eval("id") %>" onclick="return confirm('确定删除吗?')">删除</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <asp:ImageButton ID="ImageButton_all_del" runat="server" AlternateText="删除所选" OnClick="ImageButton_all_del_Click" />
        <div><asp:Literal ID="litPager" runat="server" /></div>
    </form>
</body>
</html>
