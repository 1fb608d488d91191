<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_GroupPages.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加授权页</title>
    <script type="text/javascript">
        /* 取得页面自身报告的授权代码：<页面>?a=powercode */
        function getPowerCode() {
            var x = new XMLHttpRequest();
            x.open('GET', document.getElementById('txtAdminPath').value + '/' + document.getElementById('txtPagePath').value + '?a=powercode', false);
            x.send(null);
            document.getElementById('hidPageCode').value = x.status == 200 ? x.responseText : '';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p>页面路径：<asp:TextBox ID="txtAdminPath" runat="server" ReadOnly="true" />/<asp:TextBox ID="txtPagePath" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtPagePath" ErrorMessage="请输入页面路径" /></p>
        <p>分组：<asp:TextBox ID="txtGroupName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtGroupName" ErrorMessage="请输入分组" /></p>
        <p>页面名称：<asp:TextBox ID="txtPageName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtPageName" ErrorMessage="请输入页面名称" /></p>
        <asp:HiddenField ID="hidPageCode" runat="server" /><asp:HiddenField ID="hidReferrer" runat="server" />
        <p><asp:Button ID="btnEdit" runat="server" Text="添加" OnClientClick="getPowerCode()" OnClick="btnAdd_Click" /></p>
    </form>
</body>
</html>
