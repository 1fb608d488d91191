<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Channel.Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑栏目</title>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>上级栏目：</td><td><asp:DropDownList ID="ddlMenu" runat="server" /></td></tr>
            <tr><td>栏目索引：</td><td><asp:TextBox ID="txtNo" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtNo" ErrorMessage="请填写栏目索引" /></td></tr>
            <tr><td>栏目名称：</td><td><asp:TextBox ID="txtName" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="txtName" ErrorMessage="请填写栏目名称" /></td></tr>
            <tr><td>排序：</td><td><asp:TextBox ID="txtOrder" runat="server" /></td></tr>
            <tr><td>标签：</td><td><asp:TextBox ID="txtTag" runat="server" /></td></tr>
            <tr><td>链接：</td><td><asp:TextBox ID="txtUrl" runat="server" /></td></tr>
            <tr><td>模型：</td><td><asp:DropDownList ID="ddlSysModel" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlSysModel" ErrorMessage="请选择模型" /></td></tr>
            <tr><td></td><td><asp:CheckBox ID="cbxCreateStatic" runat="server" Text="生成静态" />
                <asp:CheckBox ID="cbxIsZiphtml" runat="server" Text="压缩HTML" />
                <asp:CheckBox ID="cbxIsSingle" runat="server" Text="单页" />
                <asp:CheckBox ID="cbxIsFrontShow" runat="server" Text="前台显示" /></td></tr>
            <asp:Literal ID="litExtend" runat="server" />
        </table>
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p><asp:Button ID="btnEdit" runat="server" Text="修改" OnClick="btnEdit_Click" /> <a href="list.aspx">返回</a></p>
    </form>
    <script type="text/javascript">
        var dat = <%= jsonString %>;
        for (var k in dat) {
            var el = document.getElementsByName(k)[0];
            if (!el) continue;
            if (el.type == 'checkbox' || el.type == 'radio') el.checked = el.value == dat[k]; else el.value = dat[k];
        }
    </script>
</body>
</html>
