<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.SetStrfilter" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>过滤字符</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>禁用的词，逗号分隔，{n}表示其间可隔n个字(如 坏{2}人)：</p>
        <p><asp:TextBox ID="txtStrfilter" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /></p>
        <p><asp:ImageButton ID="imgBtnUpdate" runat="server" ImageUrl="../images/yes.png" AlternateText="保存" OnClick="imgBtnUpdate_Click" /></p>
    </form>
</body>
</html>
