<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_DataForm.EditData" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>修改表单数据</title>
    <script type="text/javascript" src="/tools/editer/fck/fckeditor.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <script type="text/javascript">var editArray = [];</script>
        <table><asp:Literal ID="litHtml" runat="server" /></table>
        <p><input type="button" value="修改" onclick="postData('<%= uptUrl %>', done)" /></p>
    </form>
    <script type="text/javascript">
        var data = <%= jsonString %>;
        for (var k in data) { var el = document.getElementsByName(k)[0]; if (el) el.value = data[k]; }
        function done(r) {
            var back = document.getElementById('hidReferrer').value;
            location.href = !r.success ? '<%= noUrl %>' : (<%= isGoMessager %> || back == '' ? '<%= okUrl %>' : back);
        }
        function postData(url, done) {
            var body = [], els = document.getElementById('form1').elements;
            for (var i = 0; i < els.length; i++)
                if (els[i].name.indexOf('dat_') == 0) body.push(encodeURIComponent(els[i].name) + '=' + encodeURIComponent(els[i].value));
            var x = new XMLHttpRequest();
            x.open('POST', url, true);
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { done(JSON.parse(x.responseText)); };
            x.send(body.join('&'));
        }
    </script>
</body>
</html>
