<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_UrlRewrite.Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改规则</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>名称：<asp:TextBox ID="txtName" runat="server" ReadOnly="true" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtName" ErrorMessage="*" /></p>
        <p>匹配(正则，对小写的请求路径)：<asp:TextBox ID="txtPattern" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtPattern" ErrorMessage="*" /></p>
        <p>页面：<asp:TextBox ID="txtPage" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtPage" ErrorMessage="*" /></p>
        <p>参数(如 id=$1，^ 代表 &amp;)：<asp:TextBox ID="txtQuerystring" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtQuerystring" ErrorMessage="*" /></p>
        <p>保留原参数：<asp:RadioButtonList ID="rblRequestargs" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="2" Selected="True">否</asp:ListItem></asp:RadioButtonList></p>
        <p><asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="btnEdit_Click" /> <a href="list.aspx">返回</a></p>
    </form>
</body>
</html>
