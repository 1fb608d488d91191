<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Channel.Update" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>单页内容</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>栏目：<asp:TextBox ID="txtName" runat="server" /></p>
        <p>关键字：<asp:TextBox ID="txtText" runat="server" /></p>
        <p>描述：<asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="80" /></p>
        <p>内容：<br /><asp:TextBox ID="fckBox" runat="server" TextMode="MultiLine" Rows="16" Columns="80" /></p>
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p><asp:Button ID="btnEdit" runat="server" Text="修改" OnClick="btnEdit_Click" /> <a href="list.aspx">返回</a></p>
    </form>
</body>
</html>
