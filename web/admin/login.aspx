<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Login" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理员登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>管理员登录</h1>
        <p>用户名：<input id="username" type="text" runat="server" /></p>
        <p>密　码：<input id="password" type="password" runat="server" /></p>
        <p>验证码：<input id="captcha" type="text" runat="server" />
            <img src="/tools/verifyimager.ashx" alt="验证码" onclick="this.src='/tools/verifyimager.ashx?'+Math.random()" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="登录" OnClick="btnSubmit_Click" /></p>
        <p><asp:Literal ID="litIP" runat="server" /></p>
    </form>
</body>
</html>
