<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Bbs.Web.SetReply" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>回复帖子</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>回复帖子</h1>
        <asp:HiddenField ID="hidId" runat="server" />
        <asp:Literal ID="litTitle" runat="server" />
        <div><asp:Literal ID="litContent" runat="server" /></div>
        <p><asp:TextBox ID="txtReply" runat="server" TextMode="MultiLine" Rows="6" Columns="60" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtReply" ErrorMessage="回复不能为空" /></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="回复" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
