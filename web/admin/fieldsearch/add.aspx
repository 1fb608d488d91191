<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_FieldSearch.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加搜索字段</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>字段名（内容表中的列）：<asp:TextBox ID="txtName" runat="server" /></p>
        <p>标题：<asp:TextBox ID="txtTitle" runat="server" /></p>
        <p>类型：<asp:DropDownList ID="ddlColtype" runat="server">
            <asp:ListItem Value="string">字符串</asp:ListItem>
            <asp:ListItem Value="integer">数字</asp:ListItem>
            <asp:ListItem Value="datetime">日期</asp:ListItem>
        </asp:DropDownList></p>
        <p>条件：<asp:DropDownList ID="ddlSymtype" runat="server">
            <asp:ListItem Value="=">等于</asp:ListItem>
            <asp:ListItem Value="&lt;&gt;">不等于</asp:ListItem>
            <asp:ListItem Value="&gt;">大于</asp:ListItem>
            <asp:ListItem Value="&gt;=">大于等于</asp:ListItem>
            <asp:ListItem Value="&lt;">小于</asp:ListItem>
            <asp:ListItem Value="&lt;=">小于等于</asp:ListItem>
            <asp:ListItem Value="%">模糊</asp:ListItem>
        </asp:DropDownList></p>
        <p>默认值：<asp:TextBox ID="txtDefaultValue" runat="server" /></p>
        <asp:HiddenField ID="hidAction" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="提交" OnClick="btnUpdate_Click" /> <a href="list.aspx?gid=<%: Request.QueryString["gid"] %>">返回</a></p>
    </form>
</body>
</html>
