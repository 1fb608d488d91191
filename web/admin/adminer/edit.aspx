<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Adminer.Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改管理员</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>用户名：<asp:TextBox ID="txtName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtName" ErrorMessage="请输入用户名" /></p>
        <p>密码：<asp:TextBox ID="txtPass" runat="server" TextMode="Password" /> (不修改请留空)</p>
        <p>QQ：<asp:TextBox ID="txtQq" runat="server" /></p>
        <p>E-mail：<asp:TextBox ID="txtEmail" runat="server" /></p>
        <p>年龄：<asp:DropDownList ID="ddlAge" runat="server" /></p>
        <p>性别：<asp:DropDownList ID="ddlSex" runat="server"><asp:ListItem Value="0">男</asp:ListItem><asp:ListItem Value="1">女</asp:ListItem></asp:DropDownList></p>
        <p>管理组：<asp:DropDownList ID="ddlPower" runat="server" /></p>
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="修改" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
