<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_User.Admin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>会员管理</title>
    <script type="text/javascript">
        function checkedIds() {
            var ids = [], boxes = document.getElementsByName('iptbox');
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
            if (ids.length > 0 && confirm('确定删除选中的会员吗?')) location.href = '?t=delete&ids=' + ids.join(',');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="setuser.aspx?t=add">添加会员</a></p>
        <p>用户名：<asp:TextBox ID="txtUsername" runat="server" />
            <input type="button" value="搜索" onclick="location.href='?u='+encodeURIComponent(document.getElementById('txtUsername').value)" /></p>
        <table border="1">
            <asp:Literal ID="litDataString" runat="server" />
            <tr><td colspan="<%= colspan %>"><input type="button" value="删除选中" onclick="checkedIds()" /> <asp:Literal ID="litPager" runat="server" /></td></tr>
        </table>
        <asp:HiddenField ID="hidColspan" runat="server" Value="1" />
    </form>
</body>
</html>
