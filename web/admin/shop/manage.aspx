<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Manage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>商城概况</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="orderlist.aspx?ostate=0">未付款订单</a>：<%= notPayCount %></p>
        <p><a href="orderlist.aspx?ostate=1&amp;delivery_id=0&amp;delivery_type=m">待发货订单</a>：<%= yetPayCount %></p>
        <p><a href="orderlist.aspx?ostate=4&amp;delivery_id=0">退款申请</a>：<%= refundApplyforCount %></p>
        <p><a href="orderlist.aspx?ostate=4&amp;delivery_id=0&amp;delivery_type=m">退货申请</a>：<%= returnedApplyforCount %></p>
    </form>
</body>
</html>
