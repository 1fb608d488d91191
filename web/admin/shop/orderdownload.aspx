<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.OrderDownLoad" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>订单导出</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>状态：<asp:DropDownList ID="ddlOState" runat="server">
            <asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">未付款</asp:ListItem><asp:ListItem Value="1">已付款</asp:ListItem><asp:ListItem Value="2">已发货</asp:ListItem>
            <asp:ListItem Value="3">已完成</asp:ListItem><asp:ListItem Value="4">退款中</asp:ListItem><asp:ListItem Value="5">已作废</asp:ListItem></asp:DropDownList>
            支付：<asp:DropDownList ID="ddlPayonlie" runat="server" /> 配送：<asp:DropDownList ID="ddlDelivery" runat="server" />
            方式：<asp:DropDownList ID="ddlOnline" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="1">线上</asp:ListItem><asp:ListItem Value="0">线下</asp:ListItem></asp:DropDownList>
            最近<asp:TextBox ID="txtDays" runat="server" Text="0" />天(0为全部)</p>
        <asp:HiddenField ID="hidTopCount" runat="server" />
        <p><asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" /> <asp:Literal ID="litMessager" runat="server" /></p>
        <p><asp:Button ID="btnDownloadExcel" runat="server" Text="导出Excel" Enabled="false" OnClick="btnDownloadExcel_Click" />
            <asp:Button ID="btnDownloadXml" runat="server" Text="导出XML" Enabled="false" OnClick="btnDownloadXml_Click" /></p>
    </form>
</body>
</html>
