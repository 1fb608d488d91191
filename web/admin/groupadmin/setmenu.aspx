<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_GroupAdmin.SetMenu" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>设置管理组菜单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>管理组：<asp:TextBox ID="txtName" runat="server" /></p>
        <p><asp:TextBox ID="txtMenuJson" runat="server" TextMode="MultiLine" Rows="30" Columns="100" /></p>
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p><asp:Button ID="btnEdit" runat="server" Text="修改" OnClick="btnEdit_Click" /></p>
    </form>
</body>
</html>
