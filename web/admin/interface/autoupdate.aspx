<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Interface.AutoUpdate" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>更新接口</title></head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="h_update" runat="server" /><asp:HiddenField ID="h_adminpassword" runat="server" />
        <asp:Button ID="btnSubmit" runat="server" Text="更新" OnClick="btnSubmit_Click" />
    </form>
</body>
</html>
