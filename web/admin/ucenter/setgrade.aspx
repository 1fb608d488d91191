<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.SetGrade" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>设置等级</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>设置等级</h1>
        <p>等级(0-9)：<asp:TextBox ID="txtGrade" runat="server" /></p>
        <p>名称：<asp:TextBox ID="txtName" runat="server" /></p>
        <asp:HiddenField ID="hidAction" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /> <a href="gradelist.aspx">返回</a></p>
    </form>
</body>
</html>
