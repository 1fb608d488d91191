<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Bbs.Web.SetTopic" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改主题</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>修改主题</h1>
        <asp:HiddenField ID="hidId" runat="server" />
        <p>标题：<asp:TextBox ID="txtTitle" runat="server" Columns="60" /></p>
        <p><asp:TextBox ID="txtTopic" runat="server" TextMode="MultiLine" Rows="10" Columns="60" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtTopic" ErrorMessage="内容不能为空" /></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="修改" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
