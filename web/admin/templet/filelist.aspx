<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Templet.Pre_FileList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>选择模板文件</title>
    <script>function setTemplet(path) { if (window.opener) { window.opener.document.getElementById('txtFilePath').value = path; window.close(); } }</script>
</head>
<body>
    <ul>
        <asp:Repeater ID="rptList" runat="server">
            <ItemTemplate><li><%# GetPathTitle(Eval("istop").ToString(), Eval("isfolder").ToString(), Eval("name").ToString(), Eval("fullname").ToString()) %></li></ItemTemplate>
        </asp:Repeater>
    </ul>
</body>
</html>
