<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_SysModel.SetScript" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>内容脚本</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>内容页头部脚本：<br /><asp:TextBox ID="txtArticleHeadcode" runat="server" TextMode="MultiLine" Rows="12" Columns="80" /></p>
        <p><asp:Button ID="btnUpdateScript" runat="server" Text="修改" OnClick="btnUpdateScript_Click" /> <a href="list.aspx">返回</a></p>
    </form>
</body>
</html>
