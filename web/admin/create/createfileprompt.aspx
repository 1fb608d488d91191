<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Create.CreateFilePrompt" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>生成</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="loading"><asp:Literal ID="litDiv" runat="server" /></div>
        <asp:Literal ID="litFrame" runat="server" />
    </form>
    <script>
        var btn = document.getElementById('iptSubmit');
        if (btn) btn.onclick = function () {
            document.getElementById('frmCreateFileAjax').src = 'CreateFileAjax.aspx?cid=' + document.getElementById('cid').value + '&type=show&idstart='
                + document.getElementById('idstart').value + '&idend=' + document.getElementById('idend').value;
        };
    </script>
</body>
</html>
