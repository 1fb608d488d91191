<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_OrderEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>订单处理</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>会员：<asp:Literal ID="litUID" runat="server" /> (ID <asp:Literal ID="litId" runat="server" />) 余额：<asp:Literal ID="litMoney" runat="server" /> 注册：<asp:Literal ID="litCreatetime" runat="server" /></p>
        <p>收货人：<asp:Literal ID="litContact" runat="server" /> 地址：<asp:Literal ID="litAddress" runat="server" /> 手机/电话：<asp:Literal ID="litMobileTel" runat="server" /></p>
        <p>配送：<asp:Literal ID="litOrderDelService" runat="server" /> 支付：<asp:Literal ID="litOrderPayService" runat="server" /> 留言：<asp:Literal ID="litRemark" runat="server" /></p>
        <p>订单号：<asp:Literal ID="litOrderNo" runat="server" /> 状态：<asp:Literal ID="litOrderState" runat="server" /></p>
        <p>下单：<asp:Literal ID="litOrderTime" runat="server" /> 付款：<asp:Literal ID="litOrderParforTime" runat="server" />
            发货：<asp:Literal ID="litOrderSendTime" runat="server" /> 完成：<asp:Literal ID="litOrderConfirmTime" runat="server" /></p>
        <table>
            <tr><th>商品</th><th>单价</th><th>数量</th><th>积分</th><th>小计</th></tr>
            <asp:Repeater ID="rptGoods" runat="server"><ItemTemplate>
            <tr><td><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></td><td><%# Eval("price") %></td><td><%# Eval("quantity") %></td><td><%# Eval("integral") %></td><td><%# Eval("money") %></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
        <p>订单金额：<asp:TextBox ID="txtOrderMoney" runat="server" /> 运费：<asp:TextBox ID="txtOrderFare" runat="server" /> 运费说明：<asp:TextBox ID="txtFareText" runat="server" />
            <asp:Button ID="btnReceipt" runat="server" Text="收款" OnClick="btnReceipt_Click" /></p>
        <p>快递：<asp:TextBox ID="txtDelName" runat="server" /> 单号：<asp:TextBox ID="txtDelNo" runat="server" />
            <asp:Button ID="btnSend" runat="server" Text="发货" OnClick="btnSend_Click" /> <asp:Button ID="btnOk" runat="server" Text="完成" OnClick="btnOk_Click" /></p>
        <p>退款金额：<asp:TextBox ID="txtOrderExitMoney" runat="server" /> <asp:Button ID="btnRefund" runat="server" Text="退款" OnClick="btnRefund_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="退货" OnClick="btnReturn_Click" /> <asp:Button ID="btnDisabled" runat="server" Text="作废" OnClick="btnDisabled_Click" /></p>
    </form>
</body>
</html>
