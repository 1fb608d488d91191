<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= SiteName %> - 管理中心</title>
    <script type="text/javascript" src="mainmenu.aspx"></script>
</head>
<body>
    <div><b><%= SiteName %></b> 管理中心 | <%= GroupName %> <%= adminer.username %> <asp:Literal ID="litSysModel" runat="server" /> | <a href="logout.aspx">退出</a></div>
    <div id="tabs"></div>
    <table style="width:100%"><tr>
        <td id="side" style="width:180px;vertical-align:top"></td>
        <td><iframe id="main" name="main" style="width:100%;height:600px;border:0"></iframe></td>
    </tr></table>
    <script type="text/javascript">
        function showTab(key) {
            var tab = menu[key], html = '';
            for (var id in tab.children) {
                var item = tab.children[id];
                html += item.text == 'spliter' ? '<hr />' : '<p><a target="main" href="' + item.url + '">' + item.text + '</a></p>';
            }
            document.getElementById('side').innerHTML = html;
            if (tab.children[tab["default"]]) document.getElementById('main').src = tab.children[tab["default"]].url;
        }
        var tabs = '';
        for (var key in menu) tabs += '<a href="javascript:showTab(\'' + key + '\')">' + menu[key].text + '</a> ';
        document.getElementById('tabs').innerHTML = tabs;
        showTab(currTab);
    </script>
</body>
</html>
