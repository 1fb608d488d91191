<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Feedback.Reply" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>回复留言</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hidId" runat="server" />
        <asp:Literal ID="litTitle" runat="server" />
        <p>内容：<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></p>
        <p>回复：<asp:TextBox ID="txtReply" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtReply" ErrorMessage="请填写回复内容" /></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="回复" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
