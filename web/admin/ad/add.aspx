<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Ad_Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加广告</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>分类：<asp:DropDownList ID="ddlMenu" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlMenu" InitialValue="0" ErrorMessage="请选择所属分类" /></p>
        <p>说明：<asp:TextBox ID="txtDescription" runat="server" Columns="60" /></p>
        <p>类型：<asp:RadioButtonList ID="rblAdType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="0" Selected="True">代码</asp:ListItem><asp:ListItem Value="1">Flash</asp:ListItem><asp:ListItem Value="2">图片</asp:ListItem></asp:RadioButtonList></p>
        <p>文件地址：<asp:TextBox ID="txtFilepath" runat="server" Columns="60" /></p>
        <p>链接地址：<asp:TextBox ID="txtTargetUrl" runat="server" Columns="60" /></p>
        <p>开始时间：<asp:TextBox ID="txtStarttime" runat="server" /> 结束时间：<asp:TextBox ID="txtEndtime" runat="server" /> (留空不限)</p>
        <p>显示位置元素ID：<asp:TextBox ID="txtTargetid" runat="server" /></p>
        <p>宽：<asp:TextBox ID="txtWidth" runat="server" Text="0" /> 高：<asp:TextBox ID="txtHeight" runat="server" Text="0" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtHeight" ErrorMessage="请填写宽高" /></p>
        <p>代码(代码类型)：<asp:TextBox ID="txtCodestr" runat="server" TextMode="MultiLine" Rows="8" Columns="80" /></p>
        <p>排序：<asp:TextBox ID="txtOrder" runat="server" Text="0" /> <asp:CheckBox ID="cbxDisabled" runat="server" Text="禁用" /></p>
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></p>
    </form>
</body>
</html>
