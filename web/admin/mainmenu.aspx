<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.MainMenu" ContentType="text/javascript" %>
<% if (subMainMenu != "") { %><%= subMainMenu %><% } else { %>
/* 当前所在选项卡 */
var currTab = 'dashboard';
/* 菜单列表 */
var menu = {
    "dashboard": {
        "text": "控制台",
        "subtext": "常用操作",
        "default": "admin_welcome",
        "children": {
            "admin_welcome": { "text": "帮助信息", "url": "./Info.aspx" },
            "smi_add_data": { "parent": "core", "text": "内容入口", "url": "./Article/Enter.aspx?msg=1" },
            "smi_article_list": { "parent": "core", "text": "内容管理", "url": "./Article/List.aspx" }
        }
    },
    "core": {
        "text": "内容",
        "default": "smi_article_list",
        "children": {
            "smi_add_data": { "text": "内容入口", "url": "./Article/Enter.aspx?msg=1" },
            "smi_article_list": { "text": "内容管理", "url": "./Article/List.aspx" }
        }
    },
    "system": {
        "text": "系统",
        "default": "modify_pass",
        "children": {
            "modify_pass": { "text": "修改密码", "url": "./Systems/ModifyPass.aspx" },
            "adminer_list": { "text": "管理员", "url": "./Adminer/List.aspx" },
            "adminer_log": { "text": "管理日志", "url": "./Adminer/LogList.aspx" },
            "group_admin": { "text": "管理组", "url": "./GroupAdmin/List.aspx" },
            "group_pages": { "text": "授权页", "url": "./GroupPages/List.aspx" }
        }
    },
    "plugin": {
        "text": "插件",
        "default": "<%= pluginDefault %>",
        "children": {
<%= pluginChildren %>
        }
    }
};
<% } %>
