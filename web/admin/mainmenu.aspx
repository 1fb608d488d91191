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
            "smi_article_list": { "text": "内容管理", "url": "./Article/List.aspx" },
            "smi_comment": { "text": "评论管理", "url": "./Comment/Admin.aspx" },
            "smi_feedback": { "text": "留言管理", "url": "./Feedback/Admin.aspx" },
            "smi_attachment": { "text": "附件管理", "url": "./Attachment/List.aspx" }
        }
    },
    "structure": {
        "text": "结构",
        "default": "smi_channel",
        "children": {
            "smi_sysmodel": { "text": "内容模型", "url": "./SysModel/List.aspx" },
            "smi_channel": { "text": "栏目管理", "url": "./Channel/List.aspx" },
            "smi_channel_add": { "text": "添加栏目", "url": "./Channel/Add.aspx" },
            "smi_category": { "text": "类别管理", "url": "./Category/List.aspx" },
            "smi_field": { "text": "扩展字段", "url": "./Field/List.aspx?gid=1" },
            "smi_fieldsearch": { "text": "搜索字段", "url": "./FieldSearch/List.aspx?gid=1" }
        }
    },
    "templet": {
        "text": "模板",
        "default": "smi_templet",
        "children": {
            "smi_templet": { "text": "模板管理", "url": "./Templet/Manage.aspx" },
            "smi_templet_replace": { "text": "替换模板路径", "url": "./Templet/Replace.aspx" },
            "smi_settemplet": { "text": "模板风格", "url": "./Systems/SetTemplet.aspx" },
            "smi_createfile": { "text": "生成静态页", "url": "./Create/CreateFile.aspx" },
            "smi_createindex": { "text": "生成首页", "url": "./Create/CreateIndex.aspx" }
        }
    },
    "module": {
        "text": "功能",
        "default": "smi_ad",
        "children": {
            "smi_adclass": { "text": "广告分类", "url": "./AdClass/List.aspx" },
            "smi_ad": { "text": "广告管理", "url": "./Ad/List.aspx" },
            "smi_ad_add": { "text": "添加广告", "url": "./Ad/Add.aspx" },
            "smi_friendlinkclass": { "text": "友情链接分类", "url": "./FriendLinkClass/List.aspx" },
            "smi_friendlink": { "text": "友情链接", "url": "./FriendLink/List.aspx" },
            "smi_friendlink_add": { "text": "添加友情链接", "url": "./FriendLink/Add.aspx" }
        }
    },
    "extend": {
        "text": "扩展",
        "default": "smi_dataform",
        "children": {
            "smi_dataform": { "text": "自定义表单", "url": "./DataForm/List.aspx" },
            "smi_dataform_add": { "text": "添加表单", "url": "./DataForm/Add.aspx" },
            "smi_datalabel": { "text": "数据标签", "url": "./DataLabel/List.aspx" },
            "smi_datalabel_add": { "text": "添加标签", "url": "./DataLabel/Add.aspx" }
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
            "group_pages": { "text": "授权页", "url": "./GroupPages/List.aspx" },
            "smi_emailtemplet": { "text": "邮件模板", "url": "./EmailTemplet/List.aspx" },
            "smi_smstemplet": { "text": "短信模板", "url": "./SmsTemplet/List.aspx" },
            "site_config": { "text": "网站设置", "url": "./Systems/Config.aspx" },
            "site_manager": { "text": "缓存与内存", "url": "./Systems/Manager.aspx" },
            "site_clearcache": { "text": "清除缓存", "url": "./Systems/ClearCache.aspx" },
            "site_sqllist": { "text": "SQL绑定", "url": "./Systems/SqlList.aspx" },
            "site_fcktemplets": { "text": "编辑器模板", "url": "./Systems/FckTemplets.aspx" },
            "site_strfilter": { "text": "过滤字符", "url": "./Systems/SetStrfilter.aspx" },
            "site_uploadimage": { "text": "图片管理", "url": "./Systems/UploadImage.aspx" },
            "site_urlrewrite": { "text": "URL重写", "url": "./UrlRewrite/List.aspx" },
            "site_app": { "text": "插件管理", "url": "./App/List.aspx" }
        }
    },
    "user": {
        "text": "会员",
        "default": "user_admin",
        "children": {
            "user_admin": { "text": "会员管理", "url": "./User/Admin.aspx" },
            "user_add": { "text": "添加会员", "url": "./User/SetUser.aspx?t=add" },
            "user_log": { "text": "会员日志", "url": "./User/LogList.aspx" },
            "user_set": { "text": "会员设置", "url": "./Systems/SetUsers.aspx" }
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
