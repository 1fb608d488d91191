<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Channel.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加栏目</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>上级栏目：<asp:DropDownList ID="ddlMenu" runat="server" /></p>
        <p>栏目索引：<asp:TextBox ID="txtNo" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtNo" ErrorMessage="请填写栏目索引" /></p>
        <p>栏目名称：<asp:TextBox ID="txtName" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="txtName" ErrorMessage="请填写栏目名称" /></p>
        <p>排序：<asp:TextBox ID="txtOrder" runat="server" Text="0" /></p>
        <p>标签：<asp:TextBox ID="txtTag" runat="server" /></p>
        <p>链接：<asp:TextBox ID="txtUrl" runat="server" /></p>
        <p>模型：<asp:DropDownList ID="ddlSysModel" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlSysModel" ErrorMessage="请选择模型" /></p>
        <p><asp:CheckBox ID="cbxCreateStatic" runat="server" Text="生成静态" />
            <asp:CheckBox ID="cbxIsZiphtml" runat="server" Text="压缩HTML" />
            <asp:CheckBox ID="cbxIsSingle" runat="server" Text="单页" />
            <asp:CheckBox ID="cbxIsFrontShow" runat="server" Text="前台显示" Checked="true" /></p>
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /> <a href="list.aspx">返回</a></p>
    </form>
</body>
</html>
