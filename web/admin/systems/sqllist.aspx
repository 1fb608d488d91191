<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.SqlList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>SQL绑定</title>
    <script type="text/javascript">
        function CheckSubmit(s) { return confirm('确定' + s + '吗?'); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="editsqls.aspx?t=add">添加SQL</a></p>
        <table border="1">
            <tr><th>名称</th><th>SQL</th><th>操作</th></tr>
            <asp:Literal ID="litSqlstr" runat="server" />
        </table>
    </form>
</body>
</html>
