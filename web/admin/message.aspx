<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Message" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>提示信息</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Image ID="image_mes" runat="server" /> <asp:Label ID="Label_result" runat="server" /></p>
        <p><asp:Label ID="Label_message" runat="server" /></p>
        <p>返回：<asp:HyperLink ID="HyperLink_url" runat="server" /></p>
        <p><asp:Literal ID="litVer" runat="server" /></p>
    </form>
</body>
</html>
