<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_SysModel.Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑模型</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>模型编号：<asp:TextBox ID="txtSysModelId" runat="server" /></p>
        <p>模型名称：<asp:TextBox ID="txtName" runat="server" /></p>
        <p>动态文章路径：<asp:TextBox ID="txtDynArticlePath" runat="server" /></p>
        <p>文章可编辑HTML：<asp:RadioButtonList ID="rblDynArticleIseditHtml" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
            <asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></p>
        <p>启用：<asp:RadioButtonList ID="rblEnable" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
            <asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></p>
        <p><label><input type="checkbox" <%= extNavFlag ? "checked=\"checked\"" : "" %> onclick="document.getElementById('txtExtNavHtml').style.display=this.checked?'':'none'" />扩展导航HTML</label><br />
            <asp:TextBox ID="txtExtNavHtml" runat="server" TextMode="MultiLine" Rows="4" Columns="80" /></p>
        <p><label><input type="checkbox" <%= seaHtmlFlag ? "checked=\"checked\"" : "" %> onclick="document.getElementById('txtSearchHtml').style.display=this.checked?'':'none'" />搜索表单HTML</label><br />
            <asp:TextBox ID="txtSearchHtml" runat="server" TextMode="MultiLine" Rows="4" Columns="80" /></p>
        <p>搜索字段：<asp:TextBox ID="txtSearchFields" runat="server" /></p>
        <asp:HiddenField ID="hidReferrer" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="修改" OnClick="btnUpdate_Click" /> <a href="list.aspx">返回</a></p>
    </form>
</body>
</html>
