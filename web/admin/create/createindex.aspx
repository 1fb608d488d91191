<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Create.CreateIndex" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>生成首页</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>首页文件(每行一个，逗号分隔)：</p>
        <p><asp:TextBox ID="txtIndexPath" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></p>
        <p><asp:Button ID="btnCreateIndex" runat="server" Text="生成首页" OnClick="btnCreateIndex_Click" />
            <asp:Button ID="btnCreateMap" runat="server" Text="生成站点地图" OnClick="btnCreateMap_Click" /></p>
        <p><asp:Literal ID="litMessager" runat="server" /></p>
    </form>
</body>
</html>
