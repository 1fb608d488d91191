<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.ClearCache" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>清除缓存</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="litCacheData" runat="server" />
    </form>
</body>
</html>
