<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.SetTempletPrompt" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>切换模板风格</title>
    <script>function closeTmp() { document.getElementById('back').style.display = ''; }</script>
</head>
<body>
    <p>正在切换到风格 <%= HttpUtility.HtmlEncode(tmpPath) %></p>
    <div id="loading">正在生成请稍后...</div>
    <p id="back" style="display:none"><a href="settemplet.aspx">返回</a></p>
    <iframe src="settempletajax.aspx?tmp=<%= HttpUtility.UrlEncode(tmpPath) %>" width="100%" height="0" frameborder="0"></iframe>
</body>
</html>
