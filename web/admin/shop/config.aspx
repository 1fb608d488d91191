<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_Config" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>商城设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>商城状态：<asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:RadioButtonList></p>
        <p>商品模型：<asp:DropDownList ID="ddlSysModel" runat="server" /> 商城栏目编号：<asp:TextBox ID="txtIndex_channel_id" runat="server" /></p>
        <p>首页文件：<asp:TextBox ID="txtIndex_file" runat="server" /> 每页商品数：<asp:TextBox ID="txtIndex_size" runat="server" /> 新品数量：<asp:TextBox ID="txtWel_size" runat="server" /></p>
        <p>订单抬头：<asp:TextBox ID="txtOrderTitle" runat="server" /> 退款期限(天)：<asp:TextBox ID="txtRefund_expired_days" runat="server" /> 商品提醒邮件模板：<asp:TextBox ID="txtGoodsEmailTmpId" runat="server" /></p>
        <p>优惠券：满<asp:TextBox ID="txtCouponMastMoney" runat="server" />元可用，面值<asp:TextBox ID="txtCouponMoney" runat="server" />元，
            <asp:TextBox ID="txtCouponStartTime" runat="server" />至<asp:TextBox ID="txtCouponEndTime" runat="server" />，赠送需积分<asp:TextBox ID="txtCouponMastIntegral" runat="server" /></p>
        <p>积分方式：<asp:RadioButtonList ID="rblIntegralType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0">按金额</asp:ListItem><asp:ListItem Value="1">按商品积分</asp:ListItem></asp:RadioButtonList></p>
        <p>价格显示：<asp:RadioButtonList ID="rblGoodsPriceShowType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0">全部显示</asp:ListItem><asp:ListItem Value="1">仅登录会员</asp:ListItem></asp:RadioButtonList></p>
        <p>客服显示：<asp:RadioButtonList ID="rblKefuShowType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0">指定客服</asp:ListItem><asp:ListItem Value="1">会员所属客服</asp:ListItem></asp:RadioButtonList></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /></p>
    </form>
</body>
</html>
