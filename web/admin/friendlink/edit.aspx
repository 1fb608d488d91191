<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_FriendLink.Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改友情链接</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hidNO" runat="server" />
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p>分类：<asp:DropDownList ID="ddlMenu" runat="server" /></p>
        <p>链接地址：<asp:TextBox ID="txtTargetUrl" runat="server" Columns="60" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtTargetUrl" ErrorMessage="请填写链接地址" /></p>
        <p>链接文字：<asp:TextBox ID="txtContent" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtContent" ErrorMessage="请填写链接文字" /></p>
        <p>说明：<asp:TextBox ID="txtDescription" runat="server" Columns="60" /></p>
        <p>排序：<asp:TextBox ID="txtOrder" runat="server" Text="0" /></p>
        <p><asp:Button ID="btnModify" runat="server" Text="保存" OnClick="btnModify_Click" /></p>
    </form>
</body>
</html>
