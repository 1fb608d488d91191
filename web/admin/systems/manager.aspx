<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.Pre_Manager" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>缓存与内存</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>内存</h3>
        <p><asp:Button ID="btnMemory" runat="server" Text="释放内存" OnClick="btnMemory_Click" />
            <asp:Button ID="btnReLoad" runat="server" Text="重启应用程序" OnClick="btnReLoad_Click" OnClientClick="return confirm('确定重启应用程序吗?')" />
            <asp:Literal ID="litMemoryStr" runat="server" /></p>
        <h3>数据缓存</h3>
        <p><asp:Literal ID="litCacheData" runat="server" /></p>
        <p><asp:Button ID="btnCacheData" runat="server" Text="清空数据缓存" OnClick="btnCacheData_Click" /></p>
        <h3>文件缓存</h3>
        <p><asp:Literal ID="litCacheFile" runat="server" /></p>
        <p><asp:Button ID="btnCacheFile" runat="server" Text="清空文件缓存" OnClick="btnCacheFile_Click" /></p>
    </form>
</body>
</html>
