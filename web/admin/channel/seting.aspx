<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Channel.Seting" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>栏目扩展表单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>扩展表单HTML（表格行，输入项以 dat_ 开头命名）：<br /><asp:TextBox ID="txtKeyhtml" runat="server" TextMode="MultiLine" Rows="12" Columns="80" /></p>
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p><asp:Button ID="btnEdit" runat="server" Text="修改" OnClick="btnEdit_Click" /> <a href="list.aspx">返回</a></p>
    </form>
</body>
</html>
