<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.Uc_Register" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>会员注册</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>会员注册</h1>
        <p>用户名：<asp:TextBox ID="userName" runat="server" /></p>
        <p>昵　称：<asp:TextBox ID="nickname" runat="server" /></p>
        <p>邮　箱：<asp:TextBox ID="email" runat="server" /></p>
        <p>密　码：<asp:TextBox ID="password" runat="server" TextMode="Password" /></p>
        <p>确认密码：<asp:TextBox ID="comfirmPassword" runat="server" TextMode="Password" /></p>
        <p>验证码：<asp:TextBox ID="verifyCode" runat="server" />
            <img src="/tools/verifyimager.ashx" alt="验证码" onclick="this.src='/tools/verifyimager.ashx?'+Math.random()" /></p>
        <p><asp:Button ID="ibtnSubmit" runat="server" Text="注册" OnClick="ibtnSubmit_Click" /> <a href="login.aspx">登录</a></p>
    </form>
    <p><%= copyright %></p>
</body>
</html>
