<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.EditSqls" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>SQL绑定</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>名称：<asp:TextBox ID="txtSqlKey" runat="server" /></p>
        <p>SQL：<asp:TextBox ID="txtSqlValue" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></p>
        <asp:HiddenField ID="hidAction" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" OnClick="btnUpdate_Click" /> <a href="sqllist.aspx">返回</a></p>
    </form>
</body>
</html>
