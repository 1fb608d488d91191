<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_User.SetUser" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>会员资料</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="litUserHtml" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" OnClick="btnUpdate_Click" /> <a href="admin.aspx">返回</a></p>
    </form>
    <script type="text/javascript">
        var data = <%= jsonString == "" ? "{}" : jsonString %>;
        for (var k in data) { var e = document.getElementsByName(k); if (e.length > 0) e[0].value = data[k]; }
    </script>
</body>
</html>
