<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Category.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加类别</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>上级类别：<asp:Literal ID="litParent" runat="server" /></p>
        <p>类别编号：<asp:TextBox ID="txtNo" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtNo" ErrorMessage="请填写类别编号" /></p>
        <p>类别名称：<asp:TextBox ID="txtName" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="txtName" ErrorMessage="请填写类别名称" /></p>
        <p>排序：<asp:TextBox ID="txtOrder" runat="server" Text="0" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtOrder" ErrorMessage="请填写排序" /></p>
        <p>H值：<asp:TextBox ID="txtHvalue" runat="server" />
            <asp:RadioButtonList ID="rblIsHvalue" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
                <asp:ListItem Value="1">以H值为值</asp:ListItem><asp:ListItem Value="0" Selected="True">以编号为值</asp:ListItem></asp:RadioButtonList></p>
        <asp:HiddenField ID="hidReUrl" runat="server" />
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /> <a href="list.aspx">返回</a></p>
    </form>
</body>
</html>
