<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_DataForm.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加表单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>表单名称：<asp:TextBox ID="txtTitle" runat="server" /></p>
        <p>数据表名：<asp:TextBox ID="txtTableName" runat="server" /> 主键列：<asp:TextBox ID="txtIdName" runat="server" Text="id" /></p>
        <p>列表字段(列:标题[:格式],...)：<asp:TextBox ID="txtSearchFields" runat="server" Columns="60" /></p>
        <p>操作字段(列:类型,...)：<asp:TextBox ID="txtOperateFields" runat="server" Columns="60" /></p>
        <p>状态：<asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1" Selected="True">启用</asp:ListItem><asp:ListItem Value="0">禁用</asp:ListItem></asp:RadioButtonList>
            <asp:CheckBox ID="cbxIsCaptcha" runat="server" Text="需要验证码" />
            <asp:CheckBox ID="cbxIsLogined" runat="server" Text="需要登录" /></p>
        <p>添加地址：<asp:TextBox ID="txtAddUrl" runat="server" Text="DataAjax.aspx?t=add" />
            修改地址：<asp:TextBox ID="txtUptUrl" runat="server" Text="DataAjax.aspx?t=upt" />
            删除地址：<asp:TextBox ID="txtDelUrl" runat="server" Text="DataAjax.aspx?t=del" /></p>
        <p><a href="javascript:show('txtExtNavHtml')">扩展导航Html</a> <a href="javascript:show('txtSearchHtml')">搜索Html</a> <a href="javascript:show('txtBackHtml')">后台Html</a></p>
        <asp:TextBox ID="txtExtNavHtml" runat="server" TextMode="MultiLine" Rows="6" Columns="80" />
        <asp:TextBox ID="txtSearchHtml" runat="server" TextMode="MultiLine" Rows="6" Columns="80" />
        <asp:TextBox ID="txtBackHtml" runat="server" TextMode="MultiLine" Rows="12" Columns="80" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="保存" OnClick="btnUpdate_Click" /></p>
        <script type="text/javascript">function show(id) { document.getElementById(id).style.display = ''; }</script>
    </form>
</body>
</html>
