<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Article.Add" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>添加内容</title>
    <script type="text/javascript" src="/tools/editer/fck/fckeditor.js"></script>
    <script type="text/javascript" src="article.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>标题：</td><td><asp:TextBox ID="txttitle" runat="server" Width="400" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txttitle" ErrorMessage="标题不能为空" /></td></tr>
            <tr><td>属性：</td><td><asp:CheckBox ID="stick" runat="server" Text="置顶" /> <asp:CheckBox ID="commend" runat="server" Text="推荐" />
                <asp:CheckBox ID="publish" runat="server" Text="发布" Checked="true" /></td></tr>
            <tr><td>栏目：</td><td><asp:DropDownList ID="ddlMenu" runat="server" /><asp:HiddenField ID="hidClsno" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlMenu" ErrorMessage="请选择栏目" /></td></tr>
            <tr><td>模板：</td><td><asp:TextBox ID="txtTempletPath" runat="server" Width="300" /> 留空时用栏目的内容模板</td></tr>
            <asp:Literal ID="litExtend" runat="server" />
            <tr><td>内容：</td><td><textarea id="fckBox" name="fckBox" rows="15" cols="80"></textarea>
                <script type="text/javascript">var oFCKeditor = new FCKeditor("fckBox"); oFCKeditor.BasePath = "/Tools/Editer/fck/"; oFCKeditor.ReplaceTextarea();</script></td></tr>
        </table>
        <asp:ImageButton ID="btnSave" runat="server" ImageUrl="../images/yes.png" AlternateText="保存" OnClick="btnSave_Click" />
        <asp:HiddenField ID="hidReferrer" runat="server" />
    </form>
</body>
</html>
