<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.Uc_Info" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>会员资料</title>
</head>
<body>
    <p><a href="index.aspx">签名</a> | <a href="avatar.aspx">头像</a> | <a href="password.aspx">密码</a> | <a href="logout.aspx">退出</a></p>
    <form id="form1" runat="server">
        <h1>会员资料</h1>
        <p><img src="<%= ViewData.TryGetValueString("pic") %>" alt="头像" /></p>
        <p>签名：<%: ViewData.TryGetValueString("mark") %></p>
    </form>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
