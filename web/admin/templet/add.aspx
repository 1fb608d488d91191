<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Templet.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加模板</title>
    <script>function showTemplet() { window.open('filelist.aspx'); }</script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>栏目：</td><td><asp:DropDownList ID="ddlMenu" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlMenu" ErrorMessage="请选择栏目" /></td></tr>
            <tr><td>类型：</td><td><asp:DropDownList ID="ddlType" runat="server">
                    <asp:ListItem Value="0" Text="动态" /><asp:ListItem Value="1" Text="聚合" /><asp:ListItem Value="2" Text="列表" /><asp:ListItem Value="3" Text="内容" />
                </asp:DropDownList></td></tr>
            <tr><td>排序：</td><td><asp:TextBox ID="txtOrder" runat="server" Text="0" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtOrder" ErrorMessage="请填写排序" /></td></tr>
            <tr><td>模板文件：</td><td><asp:TextBox ID="txtFilePath" runat="server" /> (双击选择)</td></tr>
            <tr><td>生成路径：</td><td><asp:TextBox ID="txtFileCreatePath" runat="server" /></td></tr>
            <tr><td>生成文件名：</td><td><asp:TextBox ID="txtFileName" runat="server" /></td></tr>
            <tr><td>扩展名：</td><td><asp:TextBox ID="txtFileExtName" runat="server" /></td></tr>
            <tr><td>说明：</td><td><asp:TextBox ID="txtDescription" runat="server" /></td></tr>
            <tr><td></td><td><asp:CheckBox ID="cbxEnable" runat="server" Text="启用" Checked="true" /> <asp:CheckBox ID="cbxHasSiteMap" runat="server" Text="加入站点地图" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
