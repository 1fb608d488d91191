<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Adminer.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加管理员</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>用户名：<asp:TextBox ID="txtName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtName" ErrorMessage="请输入用户名" /></p>
        <p>密码：<asp:TextBox ID="txtPass" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtPass" ErrorMessage="请输入密码" /></p>
        <p>确认密码：<asp:TextBox ID="txtCheckPass" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtCheckPass" ErrorMessage="请再次输入密码" /></p>
        <p>QQ：<asp:TextBox ID="txtQq" runat="server" /></p>
        <p>E-mail：<asp:TextBox ID="txtEmail" runat="server" /></p>
        <p>年龄：<asp:DropDownList ID="ddlAge" runat="server" /></p>
        <p>性别：<asp:DropDownList ID="ddlSex" runat="server"><asp:ListItem Value="0">男</asp:ListItem><asp:ListItem Value="1">女</asp:ListItem></asp:DropDownList></p>
        <p>管理组：<asp:DropDownList ID="ddlPower" runat="server" /></p>
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></p>
    </form>
</body>
</html>
