<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Field.Add" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加字段</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>字段名：<asp:TextBox ID="txtColumn" runat="server" /></p>
        <p>字段类型：<asp:DropDownList ID="ddlColtype" runat="server" />
            长度：<asp:TextBox ID="txtLength" runat="server" Text="50" /> （字符串：0为ntext；整数：0 bit,1 tinyint,2 smallint,3 decimal,其它 int；日期：0 datetime,其它 smalldatetime）</p>
        <p>标题：<asp:TextBox ID="txtTitle" runat="server" /></p>
        <p>提示：<asp:TextBox ID="txtMessage" runat="server" /></p>
        <p>控件类型：<asp:DropDownList ID="ddlHtmltype" runat="server" /></p>
        <p>绑定类别：<asp:DropDownList ID="ddlCategory_no_list" runat="server" /> <asp:CheckBox ID="cbxIsbindsub" runat="server" Text="只绑定子类" /></p>
        <p>列表值：<asp:TextBox ID="txtListValue" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></p>
        <p>控件参数：<asp:TextBox ID="txtHtmldepth" runat="server" /></p>
        <p>默认值：<asp:TextBox ID="txtDefaultValue" runat="server" /></p>
        <p>排序：<asp:TextBox ID="txtOrder" runat="server" Text="0" /></p>
        <asp:HiddenField ID="hidAction" runat="server" />
        <p><asp:Button ID="btnUpdate" runat="server" Text="提交" OnClick="btnUpdate_Click" /> <a href="list.aspx?gid=<%: Request.QueryString["gid"] %>">返回</a></p>
    </form>
</body>
</html>
