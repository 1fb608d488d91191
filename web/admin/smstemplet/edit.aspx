<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_SmsTemplet.Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改短信模板</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p>模板名称：<asp:TextBox ID="txtName" runat="server" /></p>
        <p>接收手机(逗号分隔)：<asp:TextBox ID="txtMobiles" runat="server" Columns="60" /></p>
        <p>内容：<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
