<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.UCenter.Web.Uc_Order_Admin" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的订单</title>
    <script src="/shop/shop.js"></script>
</head>
<body>
    <p><a href="../index.aspx">会员中心</a> | <a href="/shop/index.aspx">商城</a></p>
    <form id="form1" runat="server">
        <table>
            <tr><th>订单号</th><th>金额</th><th>积分</th><th>状态</th><th>时间</th><th>操作</th></tr>
            <asp:Repeater ID="rptList" runat="server"><ItemTemplate>
            <tr><td><%# Eval("no") %></td><td>￥<%# Eval("money") %></td><td><%# Eval("integral") %></td>
                <td><%# "未付款,已付款,已发货,已完成,退款中,已作废".Split(',')[Convert.ToInt32(Eval("state"))] %></td><td><%# Eval("create_time") %></td>
                <td><button onclick="return shop('a=upt_ucorder&type=confirm&id=<%# Eval("id") %>')">确认收货</button>
                    <button onclick="return shop('a=upt_ucorder&type=refund&id=<%# Eval("id") %>')">申请退款</button></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
        <p><asp:Literal ID="litPager" runat="server" /></p>
    </form>
    <p><%= ViewData["copyright"] %></p>
</body>
</html>
