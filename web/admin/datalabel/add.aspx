<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_DataLabel.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加数据标签</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>名称：<asp:TextBox ID="txtTitle" runat="server" /></p>
        <p>标签：<asp:TextBox ID="txtKey" runat="server" /></p>
        <p>类型：<asp:DropDownList ID="ddlType" runat="server">
            <asp:ListItem Value="0">SQL语句</asp:ListItem><asp:ListItem Value="1">简单文本</asp:ListItem>
            <asp:ListItem Value="2">富文本</asp:ListItem><asp:ListItem Value="3">高亮代码</asp:ListItem></asp:DropDownList></p>
        <p>编辑框宽：<asp:TextBox ID="txtWidth" runat="server" /> 高：<asp:TextBox ID="txtHeight" runat="server" /></p>
        <p>内容：<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="8" Columns="80" /></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="添加" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
