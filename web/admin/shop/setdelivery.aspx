<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.SetDelivery" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>配送方式</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>ID：<asp:TextBox ID="txtId" runat="server" /> 标识：<asp:TextBox ID="txtKey" runat="server" /></p>
        <p>名称：<asp:TextBox ID="txtName" runat="server" /> 运费：<asp:TextBox ID="txtFare" runat="server" Text="0" /></p>
        <p>状态：<asp:RadioButtonList ID="rblEnable" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1" Selected="True">启用</asp:ListItem><asp:ListItem Value="0">禁用</asp:ListItem></asp:RadioButtonList></p>
        <p>说明：<asp:TextBox ID="txtDescription" runat="server" Columns="60" /></p>
        <p>参数：<asp:TextBox ID="txtArrStr" runat="server" Columns="60" /></p>
        <asp:HiddenField ID="hidAction" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
