<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.Pre_ModifyPass" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改密码</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>原密码：<asp:TextBox ID="txtOldPass" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtOldPass" ErrorMessage="请输入原密码" /></p>
        <p>新密码：<asp:TextBox ID="txtNewPass" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtNewPass" ErrorMessage="请输入新密码" /></p>
        <p>确认新密码：<asp:TextBox ID="txtRePass" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtRePass" ErrorMessage="请再次输入新密码" /></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="修改" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
