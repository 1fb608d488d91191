<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Shop.Web.Pre_OrderList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>订单管理</title>
    <script>
        function PrintOrder(id) { window.open('orderprint.aspx?id=' + id); }
        function Search() {
            location.href = 'orderlist.aspx?ostate=' + document.getElementById('ddlOState').value + '&orderno=' + encodeURIComponent(document.getElementById('txtOrderNo').value);
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p>状态：<asp:DropDownList ID="ddlOState" runat="server">
            <asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">未付款</asp:ListItem><asp:ListItem Value="1">已付款</asp:ListItem><asp:ListItem Value="2">已发货</asp:ListItem>
            <asp:ListItem Value="3">已完成</asp:ListItem><asp:ListItem Value="4">退款中</asp:ListItem><asp:ListItem Value="5">已作废</asp:ListItem></asp:DropDownList>
            订单号：<asp:TextBox ID="txtOrderNo" runat="server" /> <button onclick="return Search()">搜索</button></p>
        <table>
            <tr><th></th><th>订单号</th><th>会员</th><th>金额</th><th>状态</th><th>时间</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server" OnItemDataBound="rptAdmin_ItemDataBound"><ItemTemplate>
            <tr><td><asp:CheckBox ID="ID_list" runat="server" /><asp:HiddenField ID="hidId" runat="server" Value='<%# Eval("id") %>' /></td>
                <td><%# Eval("no") %></td><td><%# HttpUtility.HtmlEncode(Eval("username").ToString()) %></td><td><%# Eval("money") %></td>
                <td><asp:Literal ID="litOState" runat="server" /></td><td><%# Eval("create_time") %></td>
                <td><asp:Literal ID="litOperate" runat="server" /></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
        <asp:ImageButton ID="ibtnAlldelete" runat="server" AlternateText="删除所选" OnClick="ibtnAlldelete_Click" />
        <div><asp:Literal ID="litPager" runat="server" /></div>
    </form>
</body>
</html>
