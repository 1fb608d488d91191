<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_GroupAdmin.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加管理组</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>名称：<asp:TextBox ID="txtName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtName" ErrorMessage="请输入名称" /></p>
        <p>权限：<asp:RadioButtonList ID="rblBasePower" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
            <asp:ListItem Value="0" Selected="True">读写</asp:ListItem><asp:ListItem Value="1">只读</asp:ListItem></asp:RadioButtonList></p>
        <p>内容模型：<asp:CheckBoxList ID="cbxSysModelIdList" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" /></p>
        <p>表单：<asp:CheckBoxList ID="cbxFormIdList" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" /></p>
        <ul class="codelist">
            <asp:Repeater ID="rptAdmin" runat="server" OnItemDataBound="rptAdmin_ItemDataBound">
                <ItemTemplate><asp:Literal ID="litTitle" runat="server" /><li><asp:CheckBox ID="Code_list" runat="server" /><asp:HiddenField ID="hidCodeno" runat="server" /></li></ItemTemplate>
            </asp:Repeater>
        </ul>
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></p>
    </form>
</body>
</html>
