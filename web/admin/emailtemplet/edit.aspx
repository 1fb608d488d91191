<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_EmailTemplet.Edit" %>
<%@ Register Assembly="FredCK.FCKeditorV2" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改邮件模板</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p>模板名称：<asp:TextBox ID="txtEmail" runat="server" /></p>
        <p>邮件标题：<asp:TextBox ID="txtTitle" runat="server" Columns="60" /></p>
        <FCKeditorV2:FCKeditor ID="fckBox" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
