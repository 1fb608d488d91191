<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web._List" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>列表</title>
</head>
<body>
    <ul>
        <asp:Repeater ID="rptList" runat="server">
            <ItemTemplate><li><a href="/detail-<%# Eval("id") %>.aspx"><%# Eval("title") %></a> <%# Eval("addtime") %></li></ItemTemplate>
        </asp:Repeater>
    </ul>
    <p><%= ViewData["pagestr"] %></p>
</body>
</html>
