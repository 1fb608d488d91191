<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Templet.Pre_Replace" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>替换模板路径</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>原字符串：<asp:TextBox ID="txtOldString" runat="server" /></p>
        <p>新字符串：<asp:TextBox ID="txtNewString" runat="server" /></p>
        <p><asp:HiddenField ID="hidAction" runat="server" /><asp:Button ID="btnUpdate" runat="server" Text="替换" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
