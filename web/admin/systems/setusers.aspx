<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.SetUsers" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>会员设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>会员表名：<asp:TextBox ID="txtUserstablename" runat="server" /></p>
        <p>密码加密方式：<asp:DropDownList ID="ddlUsersencryptway" runat="server" /></p>
        <p>加密接口地址：<asp:TextBox ID="txtUsersencryptinterface" runat="server" /></p>
        <p>注册方式：<asp:RadioButtonList ID="rblRegister" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0">禁止注册</asp:ListItem><asp:ListItem Value="1">允许注册</asp:ListItem><asp:ListItem Value="2">注册后邮箱验证</asp:ListItem>
        </asp:RadioButtonList></p>
        <p>验证邮件模板编号：<asp:TextBox ID="txtEmailId" runat="server" /></p>
        <p>虚拟在线人数(如10或10-50)：<asp:TextBox ID="txtFakeCount" runat="server" /></p>
        <p>锁定的用户名(逗号分隔)：<asp:TextBox ID="txtUserslockeds" runat="server" /></p>
        <p>登录方式：<asp:RadioButtonList ID="rblLoginType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0">单一在线登录</asp:ListItem><asp:ListItem Value="1">普通登录</asp:ListItem><asp:ListItem Value="2">邮箱登录</asp:ListItem>
        </asp:RadioButtonList></p>
        <p><asp:Button ID="btnOnlineUpdate" runat="server" Text="保存" OnClick="btnOnlineUpdate_Click" /></p>
    </form>
</body>
</html>
