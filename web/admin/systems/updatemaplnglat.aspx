<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.Pre_UpdateMapLnglat" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>选择经纬度</title>
</head>
<body>
    <div style="width:<%= width %>px;height:<%= height %>px">
        <p>经度：<input id="lng" type="text" value="<%= maplng %>" /> 纬度：<input id="lat" type="text" value="<%= maplat %>" /></p>
        <p><input type="button" value="确定" onclick="pick()" /></p>
    </div>
    <script type="text/javascript">
        function pick() {
            var v = document.getElementById('lng').value + ',' + document.getElementById('lat').value;
            var t = window.opener && window.opener.document.getElementById('<%= tarid %>');
            if (t) t.value = v;
            window.close();
        }
    </script>
</body>
</html>
