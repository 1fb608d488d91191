<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Article.Enter" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>内容入口</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>内容入口：<a href="enter.aspx?orderby=order">按排序</a> | <a href="enter.aspx?orderby=nolist">按编号</a></p>
        <asp:Repeater ID="rptMenuList" runat="server" OnItemDataBound="rptMenuList_ItemDataBound">
            <ItemTemplate>
                <div style="clear:both;line-height:25px"><asp:Literal ID="litFirst" runat="server" />
                    <asp:Label ID="labName" runat="server" Text='<%# Eval("title") %>' /> [<%# GetSysModelName(Eval("sys_model_id").ToString()) %>]
                    <%# Eval("is_single").ToString() == "1" ? "<a href=\"../channel/update.aspx?id=" + Eval("id") + "\">编辑单页</a>"
                        : "<a href=\"add.aspx?cid=" + Eval("id") + "\">添加内容</a> <a href=\"list.aspx?cid=" + Eval("id") + "\">管理内容</a>" %></div>
            </ItemTemplate>
        </asp:Repeater>
    </form>
</body>
</html>
