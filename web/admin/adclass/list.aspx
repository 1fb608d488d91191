<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_AdClass.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>广告分类</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>分类：<asp:DropDownList ID="ddlMenu" runat="server" /></p>
        <p>名称：<asp:TextBox ID="txtClsname" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtClsname" ErrorMessage="请填写分类名称" /></p>
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
            <asp:Button ID="btnUpdate" runat="server" Text="改名" OnClick="btnUpdate_Click" />
            <asp:Button ID="btnDelete" runat="server" Text="删除" CausesValidation="false" OnClick="btnDelete_Click" OnClientClick="return confirm('确定删除所选分类吗?')" /></p>
    </form>
</body>
</html>
