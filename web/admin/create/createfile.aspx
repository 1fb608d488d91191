<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Create.CreateFile" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>生成静态页</title>
    <script>function OpenDialog(title, url) { window.open(url, '_blank'); }</script>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="createindex.aspx">生成首页</a> | <a href="createfile.aspx?retotal=1">重新统计</a></p>
        <table>
            <tr><th>栏目</th><th>信息数</th><th>生成</th></tr>
            <asp:Repeater ID="rptMenuList" runat="server" OnItemDataBound="rptMenuList_ItemDataBound">
                <ItemTemplate>
                    <tr><td><asp:HiddenField ID="hidChannelId" runat="server" Value='<%# Eval("id") %>' /><asp:Literal ID="litFirst" runat="server" /><asp:Label ID="labName" runat="server" Text='<%# Eval("title") %>' /></td>
                        <td><asp:Literal ID="litArtCount" runat="server" /></td><td><asp:Literal ID="litExec" runat="server" /></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
