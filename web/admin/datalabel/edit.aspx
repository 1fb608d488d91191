<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_DataLabel.Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改数据标签</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p>标签：<asp:TextBox ID="txtKey" runat="server" /></p>
        <p>内容：<textarea name="fckBox" style="width:<%= lbWidth %>;height:<%= lbHeight %>"><%= HttpUtility.HtmlEncode(valContent) %></textarea></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
