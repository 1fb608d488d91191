<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.Pre_UploadImage" %>
<%@ Register TagPrefix="qn" Namespace="QuareNor.Pack.Upload" Assembly="QuareNor.Pack" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>图片管理</title>
</head>
<body>
    <qn:UploadImage ID="uploadimgae" runat="server" RootPath="/tools/uploadimage/" AllowExtNames=".gif|.jpg|.jpeg|.png" OnUploadChanged="uploadimgae_UploadChanged" />
</body>
</html>
