<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Article.List" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>内容管理</title>
    <script type="text/javascript">
        // 勾选的扩展字段合成 ext_field：字段|值|类型|比较符,...
        function SetExtField(f) {
            var list = [], inputs = f.getElementsByTagName('input');
            for (var i = 0; i < inputs.length; i++) {
                var k = inputs[i];
                if (k.id.indexOf('ext_k_') != 0 || !k.checked) continue;
                var col = k.id.substring(6);
                list.push([col, document.getElementById('ext_v_' + col).value, document.getElementById('ext_t_' + col).value, document.getElementById('ext_c_' + col).value].join('|'));
            }
            f.ext_field.value = list.join(',');
        }
    </script>
</head>
<body>
    <form method="get" action="list.aspx" onsubmit="SetExtField(this)">
        <input type="hidden" name="cid" value="<%= channelId %>" /><input type="hidden" name="ext_field" value="" />
        标题或ID：<input type="text" name="keyword" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" />
        <label><input type="checkbox" name="isexact" value="1" <%= isexact == "1" ? "checked=\"checked\"" : "" %> />精确</label>
        <input type="submit" value="搜索" />
        <%= GetFieldSearchCode() %>
    </form>
    <form id="form1" runat="server">
        <p>栏目：<asp:DropDownList ID="ddlMenu" runat="server" onchange="if(this.value)location='list.aspx?cid='+this.value" />
            <a href="add.aspx?cid=<%= channelId %>">添加内容</a> <asp:HiddenField ID="hidExtField" runat="server" /></p>
        <table>
            <tr><th>ID</th><th>标题</th><th>栏目</th><% foreach (string t in teList) { %><th><%= t %></th><% } %><th>时间</th><th>操作</th></tr>
            <asp:Repeater ID="rptAdmin" runat="server" OnItemDataBound="rptAdmin_ItemDataBound">
                <ItemTemplate>
                    <tr><td><asp:CheckBox ID="cbxId" runat="server" /><asp:Label ID="labId" runat="server" Text='<%# Eval("id") %>' /></td>
                        <td><asp:Literal ID="litHasFile" runat="server" /> <asp:Literal ID="litTitle" runat="server" /></td>
                        <td><%# Eval("channel_title") %></td>
                        <%# string.Concat(ctList.ConvertAll(c => "<td>" + Eval(c.Name) + "</td>").ToArray()) %>
                        <td><%# Eval("addtime") %></td>
                        <td><a href="edit.aspx?id=<%# Eval("id") %>&cid=<%= channelId %>">修改</a>
                            <a href="list.aspx?cid=<%= channelId %>&t=stick&stick=<%# Convert.ToBoolean(Eval("stick")) ? 0 : 1 %>&id=<%# Eval("id") %>"><%# Convert.ToBoolean(Eval("stick")) ? "取消置顶" : "置顶" %></a>
                            <a href="list.aspx?cid=<%= channelId %>&t=commend&commend=<%# Convert.ToBoolean(Eval("commend")) ? 0 : 1 %>&id=<%# Eval("id") %>"><%# Convert.ToBoolean(Eval("commend")) ? "取消推荐" : "推荐" %></a>
                            <a href="list.aspx?cid=<%= channelId %>&t=publish&publish=<%# Convert.ToBoolean(Eval("publish")) ? 0 : 1 %>&id=<%# Eval("id") %>"><%# Convert.ToBoolean(Eval("publish")) ? "取消发布" : "发布" %></a>
                            <a href="list.aspx?cid=<%= channelId %>&t=delete&id=<%# Eval("id") %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <p>选中项：<asp:ImageButton ID="ibtnAlldelete" runat="server" ImageUrl="../images/no.png" AlternateText="删除" OnClick="ibtnAlldelete_Click" />
            <asp:ImageButton ID="ibtnStick" runat="server" ImageUrl="../images/yes.png" AlternateText="置顶" OnClick="ibtnStick_Click" />
            <asp:ImageButton ID="ibtnCommend" runat="server" ImageUrl="../images/yes.png" AlternateText="推荐" OnClick="ibtnCommend_Click" />
            <asp:ImageButton ID="ibtnPublish" runat="server" ImageUrl="../images/yes.png" AlternateText="发布" OnClick="ibtnPublish_Click" /></p>
        <p><asp:Literal ID="litPager" runat="server" /></p>
    </form>
</body>
</html>
