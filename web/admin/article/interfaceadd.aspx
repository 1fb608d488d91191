<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Article.InterfaceAdd" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>发布接口</title></head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="h_images" runat="server" />
        <asp:HiddenField ID="h_title" runat="server" />
        <asp:HiddenField ID="h_subtitle" runat="server" />
        <asp:HiddenField ID="h_keyword" runat="server" />
        <asp:HiddenField ID="h_description" runat="server" />
        <asp:HiddenField ID="h_channel_id" runat="server" />
        <asp:HiddenField ID="h_contents" runat="server" />
        <asp:HiddenField ID="h_jumpurl" runat="server" />
        <asp:HiddenField ID="h_info" runat="server" />
        <asp:HiddenField ID="h_author" runat="server" />
        <asp:HiddenField ID="h_url" runat="server" />
        <asp:HiddenField ID="h_tip" runat="server" />
        <asp:HiddenField ID="h_tag" runat="server" />
        <asp:HiddenField ID="h_hits" runat="server" />
        <asp:HiddenField ID="h_orders" runat="server" />
        <asp:HiddenField ID="h_commend" runat="server" />
        <asp:HiddenField ID="h_stick" runat="server" />
        <asp:HiddenField ID="h_publish" runat="server" />
        <asp:HiddenField ID="h_create_path" runat="server" />
        <asp:HiddenField ID="h_pagename" runat="server" />
        <asp:HiddenField ID="h_extname" runat="server" />
        <asp:HiddenField ID="h_extfield" runat="server" />
        <asp:HiddenField ID="h_adminpassword" runat="server" />
        <asp:Button ID="btnSubmit" runat="server" Text="发布" OnClick="btnSubmit_Click" />
    </form>
</body>
</html>
