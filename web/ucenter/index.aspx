<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.Uc_Index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>会员中心</title>
</head>
<body>
    <p><a href="index.aspx">签名</a> | <a href="avatar.aspx">头像</a> | <a href="password.aspx">密码</a> | <a href="logout.aspx">退出</a></p>
    <form id="form1" runat="server">
        <h1>个性签名</h1>
        <p><asp:TextBox ID="txtMark" runat="server" TextMode="MultiLine" /></p>
        <p><asp:Button ID="ibtnSubmit" runat="server" Text="保存" OnClick="ibtnSubmit_Click" /> <%= ViewData.TryGetValueString("msg") %></p>
    </form>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
