<%@ Page Language="C#" AutoEventWireup="true" EnableSessionState="false" Inherits="QuareNor.Cms.Web.Install.Install_step1" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>安装向导 - 第一步</title>
</head>
<body>
    <form id="Form1" runat="server">
        <h1>安装向导</h1>
        <p>状态：<asp:Label ID="labState" runat="server" /></p>
        <table>
            <tr>
                <td>站点名称：</td>
                <td><asp:TextBox ID="txtSiteName" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtSiteName" ErrorMessage="请填写站点名称" /></td>
            </tr>
            <tr>
                <td>站点网址：</td>
                <td><asp:TextBox ID="txtSiteUrl" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="txtSiteUrl" ErrorMessage="请填写站点网址" /></td>
            </tr>
            <tr>
                <td>数据库类型：</td>
                <td><select id="ddlDbType" runat="server">
                        <option value="SqlServer" selected="selected">SqlServer</option>
                        <option value="Access">Access</option>
                    </select>
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="ddlDbType" ErrorMessage="请选择数据库类型" /></td>
            </tr>
            <tr>
                <td>服务器名或IP：</td>
                <td><asp:TextBox ID="txtServerName" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txtServerName" ErrorMessage="请填写服务器名或IP" /></td>
            </tr>
            <tr>
                <td>数据库名：</td>
                <td><asp:TextBox ID="txtDbName" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="txtDbName" ErrorMessage="请填写数据库名" /></td>
            </tr>
            <tr>
                <td>数据表前缀：</td>
                <td><asp:TextBox ID="txtDbPrefix" runat="server" Text="cms_" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator18" runat="server" ControlToValidate="txtDbPrefix" ErrorMessage="请填写数据表前缀" /></td>
            </tr>
            <tr>
                <td>数据库用户名：</td>
                <td><asp:TextBox ID="txtDbUserName" runat="server" /></td>
            </tr>
            <tr>
                <td>数据库密码：</td>
                <td><asp:TextBox ID="txtDbUserPass" runat="server" TextMode="Password" /></td>
            </tr>
        </table>
        <p><asp:Label ID="litMsg" runat="server" /></p>
        <asp:Button ID="Button1" runat="server" Text="开始安装" OnClick="Button1_Click" />
    </form>
</body>
</html>
