<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_SysModel.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加模型</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>模型编号：<asp:TextBox ID="txtSysModelId" runat="server" /></p>
        <p>模型名称：<asp:TextBox ID="txtName" runat="server" /></p>
        <p>动态文章路径：<asp:TextBox ID="txtDynArticlePath" runat="server" Text="/detail-{0}.aspx" /></p>
        <p>文章可编辑HTML：<asp:RadioButtonList ID="rblDynArticleIseditHtml" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
            <asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0" Selected="True">否</asp:ListItem></asp:RadioButtonList></p>
        <p>启用：<asp:RadioButtonList ID="rblEnable" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
            <asp:ListItem Value="1" Selected="True">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></p>
        <p>扩展导航HTML：<br /><asp:TextBox ID="txtExtNavHtml" runat="server" TextMode="MultiLine" Rows="4" Columns="80" /></p>
        <p>搜索表单HTML：<br /><asp:TextBox ID="txtSearchHtml" runat="server" TextMode="MultiLine" Rows="4" Columns="80" /></p>
        <p>搜索字段：<asp:TextBox ID="txtSearchFields" runat="server" /></p>
        <p><asp:Button ID="btnUpdate" runat="server" Text="添加" OnClick="btnAdd_Click" /> <a href="list.aspx">返回</a></p>
    </form>
</body>
</html>
