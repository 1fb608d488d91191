<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_DataForm.Manage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>表单数据管理</title>
</head>
<body>
    <form method="get" action="manage.aspx">
        <input type="hidden" name="fid" value="<%= formId %>" />
        <%= dfInfo.search_html %>
        <input type="submit" value="搜索" />
    </form>
    <form id="form1" runat="server">
        <p><a href="adddata.aspx?fid=<%= formId %>">添加数据</a></p>
        <table>
            <asp:Literal ID="litDataString" runat="server" />
            <tr><td colspan="<%= colspan %>"><input type="button" value="删除所选" onclick="delChecked()" /> <asp:Literal ID="litPager" runat="server" /></td></tr>
        </table>
        <asp:HiddenField ID="hidColspan" runat="server" Value="1" />
    </form>
    <script type="text/javascript">
        var okUrl = '<%= okUrl %>', noUrl = '<%= noUrl %>', delUrl = '<%= delUrl %>', search = <%= jsonString %>;
        for (var k in search) { var el = document.getElementsByName(k)[0]; if (el) el.value = search[k]; }
        function delSubmit(args) {
            var x = new XMLHttpRequest();
            x.open('GET', delUrl + (delUrl.indexOf('?') < 0 ? '?' : '&') + args, true);
            x.onload = function () { var r = JSON.parse(x.responseText); location.href = r.success ? okUrl.replace('{0}', r.count) : noUrl; };
            x.send();
        }
        function delChecked() {
            var ids = [], boxes = document.getElementsByName('iptbox');
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
            if (ids.length && confirm('确定删除所选数据吗?')) delSubmit('idlist=' + ids.join(',') + '<%= GetBaseParams("&") %>');
        }
    </script>
</body>
</html>
