<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Payment.Web.SetPayment" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>支付方式</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>支付方式</h1>
        <p>编号：<asp:TextBox ID="txtId" runat="server" /></p>
        <p>标识：<asp:TextBox ID="txtKey" runat="server" /> (如 alipay)</p>
        <p>名称：<asp:TextBox ID="txtName" runat="server" /></p>
        <p>账号：<asp:TextBox ID="txtAccount" runat="server" /></p>
        <p>密钥：<asp:TextBox ID="txtPassword" runat="server" /></p>
        <p>手续费：<asp:TextBox ID="txtFare" runat="server" Text="0" /></p>
        <asp:RadioButtonList ID="rblType" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="0" Selected="True">固定金额</asp:ListItem>
            <asp:ListItem Value="1">百分比</asp:ListItem>
        </asp:RadioButtonList>
        <asp:RadioButtonList ID="rblEnable" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="1" Selected="True">启用</asp:ListItem>
            <asp:ListItem Value="0">禁用</asp:ListItem>
        </asp:RadioButtonList>
        <p>描述：<asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></p>
        <p>其它参数：<asp:TextBox ID="txtArrStr" runat="server" /> (支付宝：payment_type,partner)</p>
        <asp:HiddenField ID="hidAction" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
