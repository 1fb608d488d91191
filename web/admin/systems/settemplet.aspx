<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.SetTemplet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>模板风格</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hidTempletRoot" runat="server" Value="templets" />
        <p>当前风格：<%= QuareNor.Cms.Custom.WebConfig.TempletDir %></p>
        <ul>
            <asp:Repeater ID="rptTemplet" runat="server">
                <ItemTemplate><li><%# Container.DataItem %> <a href="settempletprompt.aspx?tmp=<%# HttpUtility.UrlEncode(Container.DataItem.ToString()) %>">使用此风格</a></li></ItemTemplate>
            </asp:Repeater>
        </ul>
    </form>
</body>
</html>
