<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.Uc_Password" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>修改密码</title>
</head>
<body>
    <p><a href="index.aspx">签名</a> | <a href="avatar.aspx">头像</a> | <a href="password.aspx">密码</a> | <a href="logout.aspx">退出</a></p>
    <form id="form1" runat="server">
        <h1>修改密码</h1>
        <p>原密码：<asp:TextBox ID="txtCurrentPassword" runat="server" TextMode="Password" /></p>
        <p>新密码：<asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /></p>
        <p>确认新密码：<asp:TextBox ID="txtConfirmNewPassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="ibtnSubmit" runat="server" Text="修改" OnClick="ibtnSubmit_Click" /> <%= ViewData.TryGetValueString("msg") %></p>
    </form>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
