<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.Uc_Avatar" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>设置头像</title>
</head>
<body>
    <p><a href="index.aspx">签名</a> | <a href="avatar.aspx">头像</a> | <a href="password.aspx">密码</a> | <a href="logout.aspx">退出</a></p>
    <form id="form1" runat="server">
        <h1>设置头像</h1>
        <p><img src="<%= ViewData.TryGetValueString("pic") %>" alt="头像" /></p>
        <p>图片地址：<asp:TextBox ID="txtFilePath" runat="server" /></p>
        <p><asp:Button ID="ibtnSubmit" runat="server" Text="保存" OnClick="ibtnSubmit_Click" /> <%= ViewData.TryGetValueString("msg") %></p>
    </form>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
