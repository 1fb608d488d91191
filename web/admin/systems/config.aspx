<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Systems.Pre_Config" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>网站设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>基本设置</h3>
        <p>网站名称：<asp:TextBox ID="TextBox_web_name" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="TextBox_web_name" ErrorMessage="*" ValidationGroup="basic" /></p>
        <p>网站地址：<asp:TextBox ID="TextBox_web_url" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="TextBox_web_url" ErrorMessage="*" ValidationGroup="basic" /></p>
        <p>Logo路径：<asp:TextBox ID="TextBox_logo_path" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox_logo_path" ErrorMessage="*" ValidationGroup="basic" /></p>
        <p>网站标题：<asp:TextBox ID="TextBox_title" runat="server" /></p>
        <p>关键字：<asp:TextBox ID="TextBox_keywords" runat="server" /></p>
        <p>描述：<asp:TextBox ID="TextBox_description" runat="server" TextMode="MultiLine" /></p>
        <p>备案号：<asp:TextBox ID="TextBox_recordnumber" runat="server" /></p>
        <p>统计代码：<asp:TextBox ID="TextBox_totalcode" runat="server" TextMode="MultiLine" /></p>
        <p><asp:Button ID="btnBasic" runat="server" Text="保存" ValidationGroup="basic" OnClick="btnBasic_Click" /></p>
        <h3>功能设置</h3>
        <p>后台路径：<asp:TextBox ID="TextBox_admin_path" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="TextBox_admin_path" ErrorMessage="*" ValidationGroup="func" /></p>
        <p>首页路径：<asp:TextBox ID="TextBox_index_path" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="TextBox_index_path" ErrorMessage="*" ValidationGroup="func" /></p>
        <p>接口密码：<asp:TextBox ID="TextBox_admininterfacekey" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="TextBox_admininterfacekey" ErrorMessage="*" ValidationGroup="func" /></p>
        <p>特征字符(逗号分隔)：<asp:TextBox ID="TextBox_trait" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="TextBox_trait" ErrorMessage="*" ValidationGroup="func" /></p>
        <p>内存上限(MB)：<asp:TextBox ID="TextBox_memorysize" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="TextBox_memorysize" ErrorMessage="*" ValidationGroup="func" /></p>
        <p>URL重写：<asp:RadioButtonList ID="rblRewrite" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:RadioButtonList></p>
        <p>网站状态：<asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="SiteOpen">开放</asp:ListItem><asp:ListItem Value="SiteClose">关闭</asp:ListItem></asp:RadioButtonList></p>
        <p>调试日志：<asp:RadioButtonList ID="rblIsDebug" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="True">开启</asp:ListItem><asp:ListItem Value="False">关闭</asp:ListItem></asp:RadioButtonList></p>
        <p>关闭原因：<asp:TextBox ID="TextBox_siteclosecause" runat="server" TextMode="MultiLine" /></p>
        <p><asp:CheckBox ID="chbIsUpdate" runat="server" Text="自动更新" /> <asp:DropDownList ID="dllDate" runat="server" /><asp:DropDownList ID="dllHour" runat="server" /><asp:DropDownList ID="dllMinute" runat="server" /><asp:DropDownList ID="dllSecond" runat="server" /> <asp:Literal ID="litUpdatestr" runat="server" /></p>
        <p>地图经纬度：<asp:TextBox ID="txtMapLnglat" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator27" runat="server" ControlToValidate="txtMapLnglat" ErrorMessage="*" ValidationGroup="func" /> <a href="javascript:void(0)" onclick="window.open('updatemaplnglat.aspx?s=txtMapLnglat','map','width=640,height=400')">选择</a></p>
        <p><asp:Button ID="btnFunction" runat="server" Text="保存" ValidationGroup="func" OnClick="btnFunction_Click" /></p>
        <h3>附件设置</h3>
        <p>文件服务：<asp:RadioButtonList ID="rblFileservice" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:RadioButtonList></p>
        <p>图片服务地址：<asp:TextBox ID="txtImgurl" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator25" runat="server" ControlToValidate="txtImgurl" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>文件服务地址：<asp:TextBox ID="txtFileurl" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator26" runat="server" ControlToValidate="txtFileurl" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>附件路径：<asp:TextBox ID="TextBox_uploadfile_path" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="TextBox_uploadfile_path" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>附件类型：<asp:TextBox ID="TextBox_uploadfile_type" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="TextBox_uploadfile_type" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>附件大小：<asp:TextBox ID="TextBox_uploadfile_size" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="TextBox_uploadfile_size" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>图片大小(KB)：<asp:TextBox ID="TextBox_uploadimage_size" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="TextBox_uploadimage_size" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>图片路径：<asp:TextBox ID="TextBox_uploadimg_path" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="TextBox_uploadimg_path" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p><asp:CheckBox ID="cbxWaterdefault" runat="server" Text="默认加水印" /> <asp:CheckBox ID="cbxThumbnaildefault" runat="server" Text="默认生成缩略图" /></p>
        <p>水印类型：<asp:RadioButtonList ID="rblWatermarkType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">文字水印</asp:ListItem><asp:ListItem Value="2">图片水印</asp:ListItem></asp:RadioButtonList></p>
        <p>水印质量：<asp:TextBox ID="TextBox_waterquality" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator21" runat="server" ControlToValidate="TextBox_waterquality" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>水印文字：<asp:TextBox ID="TextBox_water_txt" runat="server" /></p>
        <p>水印图片：<asp:TextBox ID="TextBox_water_path" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox_water_path" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>水印透明度：<asp:TextBox ID="TextBox_watertrans" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator22" runat="server" ControlToValidate="TextBox_watertrans" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>水印位置：<asp:RadioButtonList ID="rblWatermarkStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem><asp:ListItem Value="4">4</asp:ListItem><asp:ListItem Value="5">5</asp:ListItem><asp:ListItem Value="6">6</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="8">8</asp:ListItem><asp:ListItem Value="9">9</asp:ListItem></asp:RadioButtonList></p>
        <p>缩略图宽：<asp:TextBox ID="TextBox_thumbnailwidth" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator23" runat="server" ControlToValidate="TextBox_thumbnailwidth" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p>缩略图高：<asp:TextBox ID="TextBox_thumbnailheight" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator24" runat="server" ControlToValidate="TextBox_thumbnailheight" ErrorMessage="*" ValidationGroup="attach" /></p>
        <p><asp:Button ID="btnAttachment" runat="server" Text="保存" ValidationGroup="attach" OnClick="btnAttachment_Click" /></p>
        <h3>邮件设置</h3>
        <p>SMTP服务器：<asp:TextBox ID="TextBox_emails_serviceaddress" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator15" runat="server" ControlToValidate="TextBox_emails_serviceaddress" ErrorMessage="*" ValidationGroup="email" /></p>
        <p>端口：<asp:TextBox ID="TextBox_emails_serviceport" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator16" runat="server" ControlToValidate="TextBox_emails_serviceport" ErrorMessage="*" ValidationGroup="email" /></p>
        <p>回复地址：<asp:TextBox ID="TextBox_emails_backaddress" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator17" runat="server" ControlToValidate="TextBox_emails_backaddress" ErrorMessage="*" ValidationGroup="email" /></p>
        <p>发件人：<asp:TextBox ID="TextBox_emails_nickname" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator20" runat="server" ControlToValidate="TextBox_emails_nickname" ErrorMessage="*" ValidationGroup="email" /></p>
        <p>帐号：<asp:TextBox ID="TextBox_emails_account" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator18" runat="server" ControlToValidate="TextBox_emails_account" ErrorMessage="*" ValidationGroup="email" /></p>
        <p>密码：<asp:TextBox ID="TextBox_emails_password" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator19" runat="server" ControlToValidate="TextBox_emails_password" ErrorMessage="*" ValidationGroup="email" /></p>
        <p>SSL：<asp:RadioButtonList ID="rbl_emails_enablessl" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></p>
        <p><asp:Button ID="btnEmailConfig" runat="server" Text="保存" ValidationGroup="email" OnClick="btnEmailConfig_Click" /></p>
        <h3>短信设置</h3>
        <p>帐号：<asp:TextBox ID="TextBox_sms_account" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator32" runat="server" ControlToValidate="TextBox_sms_account" ErrorMessage="*" ValidationGroup="sms" /></p>
        <p>密码：<asp:TextBox ID="TextBox_sms_password" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator33" runat="server" ControlToValidate="TextBox_sms_password" ErrorMessage="*" ValidationGroup="sms" /></p>
        <p>接口：<asp:RadioButtonList ID="rbl_sms_type" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0">不启用</asp:ListItem><asp:ListItem Value="1">启用</asp:ListItem></asp:RadioButtonList></p>
        <p><asp:Button ID="btnSmsConfig" runat="server" Text="保存" ValidationGroup="sms" OnClick="btnSmsConfig_Click" /></p>
    </form>
</body>
</html>
