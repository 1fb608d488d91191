<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.Uc_Login" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>会员登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>会员登录</h1>
        <p>用户名：<asp:TextBox ID="txtUserName" runat="server" /></p>
        <p>密　码：<asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <p>验证码：<asp:TextBox ID="txtVerifyCode" runat="server" />
            <img src="/tools/verifyimager.ashx" alt="验证码" onclick="this.src='/tools/verifyimager.ashx?'+Math.random()" /></p>
        <p><asp:CheckBox ID="cbxRsistent" runat="server" Text="记住我" /></p>
        <p><asp:Button ID="ibtnSubmit" runat="server" Text="登录" OnClick="ibtnSubmit_Click" /> <a href="register.aspx">注册</a></p>
    </form>
    <p><%= copyright %></p>
</body>
</html>
