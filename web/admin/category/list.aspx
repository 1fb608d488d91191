<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Category.List" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>类别管理</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="add.aspx">添加根类别</a> | <a href="list.aspx">根类别</a></p>
        <table border="1">
            <tr><th>类别</th><th>编号</th><th>排序</th><th>操作</th></tr>
            <asp:Repeater ID="rptMenuList" runat="server" OnItemDataBound="rptMenuList_ItemDataBound" OnItemCommand="rptMenuList_ItemCommand">
                <ItemTemplate>
                    <tr>
                        <td><asp:Literal ID="litFirst" runat="server" /><asp:Label ID="labName" runat="server" Text='<%# Eval("name") %>' /></td>
                        <td><%# Eval("no") %></td>
                        <td><%# Eval("order") %></td>
                        <td>
                            <%# GetOperation(Eval("id"), Eval("no_list")) %>
                            <asp:HiddenField ID="hidId" runat="server" Value='<%# Eval("id") %>' />
                            <asp:Button ID="btnDelete" runat="server" CommandName="btnDelete" Text="删除" OnClientClick="return confirm('删除类别及其子类别？')" />
                        </td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
