<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Templet.Manage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>模板管理</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="replace.aspx">替换模板路径</a></p>
        <table>
            <tr><th>栏目</th><th>动态</th><th>聚合</th><th>内容</th><th>列表</th><th>操作</th></tr>
            <asp:Repeater ID="rptStaticTemplets" runat="server" OnItemDataBound="rptStaticTemplets_ItemDataBound">
                <ItemTemplate>
                    <tr><td><asp:Literal ID="litFirst" runat="server" /><asp:Label ID="labName" runat="server" Text='<%# Eval("title") %>' /></td>
                        <asp:Literal ID="litHasTemplet" runat="server" /><td><asp:Literal ID="litOption" runat="server" /></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
