<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.App.Bbs.Web.SetSection" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>设置论坛版块</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>设置论坛版块</h1>
        <p>上级版块：<asp:DropDownList ID="ddlChannel" runat="server" /></p>
        <p>版块名称：<asp:TextBox ID="txtTitle" runat="server" /></p>
        <p>排序号：<asp:TextBox ID="txtOrder" runat="server" Text="0" /></p>
        <p>关键词：<asp:TextBox ID="txtKeywords" runat="server" /></p>
        <p>描述：<asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></p>
        <p>版主(用户名，逗号分隔)：<asp:TextBox ID="txtUserNames" runat="server" /></p>
        <p>查看等级：<asp:DropDownList ID="ddlUser_look_grade" runat="server" /></p>
        <p>发帖等级：<asp:DropDownList ID="ddlUser_add_grade" runat="server" /></p>
        <p>修改等级：<asp:DropDownList ID="ddlUser_upt_grade" runat="server" /></p>
        <p>删除等级：<asp:DropDownList ID="ddlUser_del_grade" runat="server" /></p>
        <p>禁止发帖：<asp:RadioButtonList ID="rblMsg_lock" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0" Selected="True">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:RadioButtonList></p>
        <p>禁止图片：<asp:RadioButtonList ID="rblImage_lock" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0" Selected="True">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:RadioButtonList></p>
        <p><asp:Button ID="btnUpdate" runat="server" OnClick="btnUpdate_Click" /> <a href="manage.aspx">返回</a></p>
    </form>
</body>
</html>
