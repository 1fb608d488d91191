/*
 * Loads the site's settings into the admin form on the first request and writes edited groups back
 * as XPath-keyed name/value pairs. Each button handler checks read-only access, gathers one group
 * of settings (basic, function, attachment, email or SMS) into a NameValue list and passes it to
 * XmlWriter_SiteConfig.Update, then reports success or failure. The auto-update schedule passes
 * between InitConfigs, which splits the stored day-hour-minute-second string across four
 * dropdowns, and GetDataString, which joins them back in the same order. The function handler also
 * starts the auto-updater and, when the rewrite choice has changed, updates the separate reurl
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Common;
using filt=QuareNor.Safe.Input_filter;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public partial class Pre_Config : AdminPager
    {
        /// <summary>
        /// 页面初始化 
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is checked on every request, postbacks included, before any control is filled
            // or any handler runs.
            CheckPower();
            // Controls are filled only on the first request, so a postback keeps the values the
            // user entered; running InitConfigs again would overwrite them and add the schedule
            // dropdown items a second time.
            if (!IsPostBack)
            {
                InitConfigs();
            }
        }
        /// <summary>
        /// 页面初始化
        /// </summary>
        public void InitConfigs()
        {
            TextBox_web_name.Text = SiteConfig.SiteName;
            TextBox_web_url.Text = SiteConfig.SiteUrl;
            TextBox_admin_path.Text = SiteConfig.AdminPath;
            TextBox_uploadimg_path.Text = SiteConfig.UploadImgPath;
            TextBox_uploadfile_path.Text = SiteConfig.UploadFilePath;
            // Leading and trailing pipe separators are removed for display, e.g. '|jpg|gif|' shows
            // as 'jpg|gif'; btnAttachment_Click saves the text exactly as entered.
            TextBox_uploadfile_type.Text = SiteConfig.UploadFileType.Trim('|');
            TextBox_uploadfile_size.Text =SiteConfig.UploadFileSize.ToString();
            TextBox_uploadimage_size.Text = SiteConfig.UploadImageSize.ToString();
            TextBox_index_path.Text = SiteConfig.IndexPath;
            TextBox_logo_path.Text = SiteConfig.LogoImagePath;
            TextBox_title.Text = SiteConfig.SiteTitle;
            TextBox_keywords.Text = SiteConfig.SiteKeywords;
            TextBox_description.Text = SiteConfig.SiteDescription;
            TextBox_totalcode.Text = SiteConfig.TotalCode;
            TextBox_recordnumber.Text = SiteConfig.RecordNumber;
            TextBox_admininterfacekey.Text = SiteConfig.AdminInterfaceKey;
            txtMapLnglat.Text = SiteConfig.MapLnglat;
            // Boolean settings are mapped to radio list values: 'True'/'False' here and '1'/'0'
            // for SSL and the file service, which are the values the save handlers test for.
            rblIsDebug.SelectedValue = SiteConfig.IsLogDebug ? "True" : "False";
            TextBox_water_path.Text = SiteConfig.WaterImagePath;
            TextBox_water_txt.Text = SiteConfig.WaterTxt;
            rblWatermarkType.SelectedValue = SiteConfig.WaterType;
            rblWatermarkStatus.SelectedValue = SiteConfig.WaterStatus;
            // Only the exact lowercase string 'true' checks the box; any other stored value leaves
            // it unchecked.
            cbxWaterdefault.Checked = SiteConfig.WaterDefault == "true" ? true : false;
            TextBox_waterquality.Text = SiteConfig.WaterQuality;
            TextBox_watertrans.Text = SiteConfig.WaterTrans;
            // ThumbnailSize is read in width*height form and both parts are used, e.g. '200*150'
            // gives width 200 and height 150; btnAttachment_Click writes it back in the same form.
            string[] tmp = SiteConfig.ThumbnailSize.Split('*');
            cbxThumbnaildefault.Checked=SiteConfig.ThumbnailDefault == "true" ? true : false;
            TextBox_thumbnailwidth.Text =tmp[0];
            TextBox_thumbnailheight.Text=tmp[1];
            TextBox_memorysize.Text = SiteConfig.MemorySize.ToString();
            rblState.SelectedValue = SiteConfig.State;
            TextBox_siteclosecause.Text = SiteConfig.SiteCloseCause;
            TextBox_trait.Text = SiteConfig.TraitStr;
            TextBox_emails_serviceport.Text = SiteConfig.EmailsServiceport;
            TextBox_emails_serviceaddress.Text = SiteConfig.EmailsServiceaddress;
            TextBox_emails_backaddress.Text = SiteConfig.EmailsBackaddress;
            TextBox_emails_nickname.Text = SiteConfig.EmailsNickname;
            TextBox_emails_account.Text = SiteConfig.EmailsAccount;
            TextBox_emails_password.Text = SiteConfig.EmailsPassword;
            rbl_emails_enablessl.SelectedValue = SiteConfig.EmailsEnablessl ? "1" : "0";
            TextBox_sms_account.Text = SiteConfig.YmSmsAccount;
            TextBox_sms_password.Text = SiteConfig.YmSmsPassword;
            rbl_sms_type.SelectedValue = SiteConfig.YmSmsType.ToString();
            rblFileservice.SelectedValue = SiteConfig.FileserviceEnable?"1":"0";
            txtImgurl.Text = SiteConfig.FileserviceImgurl;
            txtFileurl.Text = SiteConfig.FileserviceFileurl;
            chbIsUpdate.Checked = SiteConfig.IsAutoUpdate;
            // Shows how many times the auto-updater has run and the date of its last run, both
            // read from BLL.Sys.Info.
            litUpdatestr.Text = "已更新了" + BLL.Sys.Info.updated_count + "次，上次更新时间：" + BLL.Sys.Info.updated_time.ToString("yyyy-MM-dd");
            // AutoDateSpan holds day-hour-minute-second, e.g. '0-3-30-15'. All four parts are read
            // and matched against the dropdown values built below.
            string[] tmp2 =SiteConfig.AutoDateSpan.Split('-');
            string[] datestr = new string[] {"每天", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六", "星期天" };
            // Day values 0 to 7 stand for every day and then Monday through Sunday; value i sits
            // at index i, so a stored '0' selects every day.
            for (int i = 0; i < 8; i++)
            {
                dllDate.Items.Add(new System.Web.UI.WebControls.ListItem(datestr[i], i.ToString()));
                if (i.ToString() == tmp2[0])
                {
                    dllDate.SelectedIndex = i > dllDate.Items.Count ? dllDate.Items.Count : i;
                }
            }
            // Hour items run from 1 to 24, so value i sits at index i-1; with '0-3-30-15', hour 3
            // selects index 2. A stored value outside this range matches no item and leaves the
            // default selection.
            for (int i = 1; i < 25; i++)
            {
                dllHour.Items.Add(new System.Web.UI.WebControls.ListItem(i + "时", i.ToString()));
                if (i.ToString() == tmp2[1])
                {
                    dllHour.SelectedIndex = i - 1;
                }
            }
            // Minutes and seconds run from 1 to 59 with the same i-1 indexing, so '30' selects
            // index 29 and a stored '0' matches no item.
            for (int i = 1; i < 60; i++)
            {
                dllMinute.Items.Add(new System.Web.UI.WebControls.ListItem(i + "分", i.ToString()));
                if (i.ToString() == tmp2[2])
                {
                    dllMinute.SelectedIndex = i - 1;
                }
            }
            for (int i = 1; i < 60; i++)
            {
                dllSecond.Items.Add(new System.Web.UI.WebControls.ListItem(i + "秒", i.ToString()));
                if (i.ToString() == tmp2[3])
                {
                    dllSecond.SelectedIndex = i - 1;
                }
            }
            // The rewrite switch is read from the separate SiteUrls configuration, not from
            // SiteConfig.
            rblRewrite.SelectedValue = Custom.Http.SiteUrls.GetSiteUrls().Enable ? "1" : "0";
        }
        /// <summary>
        /// Joins the four schedule dropdowns in the order InitConfigs splits them; day 0, hour 3,
        /// minute 30 and second 15 give '0-3-30-15'.
        /// </summary>
        private string GetDataString()
        {
            return dllDate.SelectedValue + "-" + dllHour.SelectedValue + "-" + dllMinute.SelectedValue + "-" + dllSecond.SelectedValue;
        }
        /// <summary>
        /// 基本设置
        /// </summary>
        protected void btnBasic_Click(object sender, EventArgs e)
        {
            // Called first in every save handler, before any value is collected or written.
            CheckReadOnly();
            List<NameValue> nameValues = new List<NameValue>();
            // Each entry pairs an XPath-style node path in the site config with the trimmed
            // control text; only the listed nodes are passed to the writer.
            nameValues.Add(new QuareNor.Common.NameValue("/configs/sitename", TextBox_web_name.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/siteurl", TextBox_web_url.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/logoimagepath", TextBox_logo_path.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/sitetitle", TextBox_title.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/sitekeywords", TextBox_keywords.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/sitedescription", TextBox_description.Text.Trim()));
            // The tracking code is wrapped in a CDATA section before it reaches the writer, so any
            // markup typed into the box travels as one text block; siteclosecause is handled the
            // same way.
            nameValues.Add(new QuareNor.Common.NameValue("/configs/totalcode", "<![CDATA[" + TextBox_totalcode.Text.Trim() + "]]>"));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/recordnumber", TextBox_recordnumber.Text.Trim()));
            // Update returns a bool, and the handler only turns it into an Ok or Error message.
            if (XmlWriter_SiteConfig.Update(nameValues))
            {
                ShowMessager("配置文件修改成功!", Type_Message.Ok);
            }
            else
            {
                ShowMessager("配置文件修改失败!", Type_Message.Error);
            }
        }
        /// <summary>
        /// 功能设置
        /// </summary>
        protected void btnFunction_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            List<NameValue> nameValues = new List<NameValue>();
            nameValues.Add(new QuareNor.Common.NameValue("/configs/adminpath", TextBox_admin_path.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/indexpath", TextBox_index_path.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/admininterfacekey", TextBox_admininterfacekey.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/state", rblState.SelectedValue.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/siteclosecause", "<![CDATA[" + TextBox_siteclosecause.Text.Trim() + "]]>"));
            // A non-numeric memory size is not rejected but replaced by the current stored value,
            // so 'abc' keeps the existing setting.
            string memorysize = QuareNor.Common.Utils.IsNumeric(TextBox_memorysize.Text.Trim()) ? TextBox_memorysize.Text.Trim() : SiteConfig.MemorySize.ToString();
            // Outer spaces and commas are trimmed, the text is split on commas and blank entries
            // are dropped. For example, ' a,,b , ' becomes 'a,,b ', splits into 'a', '' and 'b ',
            // and is stored as 'a,b '; entries keep their own inner spaces.
            string[] trait = TextBox_trait.Text.Trim().Trim(',').Split(',');
            StringBuilder sb = new StringBuilder();
            foreach (string tmp in trait)
            {
                if (tmp.Trim() != "")
                {
                    sb.Append(tmp + ",");
                }
            }
            nameValues.Add(new QuareNor.Common.NameValue("/configs/memorysize", memorysize));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/traitstr", sb.ToString().Trim(',')));
            // The checkbox state is written with bool.ToString casing, 'True' or 'False'.
            nameValues.Add(new QuareNor.Common.NameValue("/configs/autoupdate/locked", chbIsUpdate.Checked.ToString()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/autoupdate/datespan", GetDataString()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/maplnglat", txtMapLnglat.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/logdebug", rblIsDebug.SelectedValue.Trim()));
            if (XmlWriter_SiteConfig.Update(nameValues))
            {
                // The auto-updater is started only after the new schedule and lock flag have been
                // written successfully.
                AutoUpdater.Start();

                // The rewrite flag lives in the reurl configuration and is written only when the
                // selected value differs from the current one, so an unchanged choice causes no
                // second write.
                Custom.Http.SiteUrls su = Custom.Http.SiteUrls.GetSiteUrls();
                bool enable = rblRewrite.SelectedValue == "1";
                if (su.Enable != enable)
                {
                    List<NameValue> nameValues_reurl = new List<NameValue>();
                    nameValues_reurl.Add(new NameValue("/reurl/enable", enable ? "true" : "false"));
                    if (XmlWriter_ReurlConfig.Update(nameValues_reurl))
                    {
                        // The cached SiteUrls instance is removed only after the reurl write
                        // succeeds; if that write fails, the current instance stays in place.
                        Custom.Http.SiteUrls.RemoveInstance();
                    }
                }
                // This message reflects only the site configuration write; the outcome of the
                // reurl update is not reported separately.
                ShowMessager("配置文件修改成功!", Type_Message.Ok);
            }
            else
            {
                ShowMessager("配置文件修改失败!", Type_Message.Error);
            }
        }
        /// <summary>
        /// 附件设置
        /// </summary>
        protected void btnAttachment_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            List<NameValue> nameValues = new List<NameValue>();
            nameValues.Add(new QuareNor.Common.NameValue("/configs/uploadimgpath", TextBox_uploadimg_path.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/uploadfilepath", TextBox_uploadfile_path.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/uploadfiletype", TextBox_uploadfile_type.Text.Trim()));
            // int.Parse normalises the size, e.g. '0512' becomes '512'. Empty or non-numeric text
            // throws before Update is called, so nothing from this group is written.
            nameValues.Add(new QuareNor.Common.NameValue("/configs/uploadfilesize", int.Parse(TextBox_uploadfile_size.Text.Trim()).ToString()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/uploadimagesize", int.Parse(TextBox_uploadimage_size.Text.Trim()).ToString()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/waterimagepath", TextBox_water_path.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/watertxt", TextBox_water_txt.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/watertype", rblWatermarkType.SelectedValue.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/waterstatus", rblWatermarkStatus.SelectedValue.Trim()));
            // Checkbox states are written as lowercase 'true'/'false', the form InitConfigs
            // compares against.
            nameValues.Add(new QuareNor.Common.NameValue("/configs/waterdefault", cbxWaterdefault.Checked ? "true" : "false"));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/waterquality", TextBox_waterquality.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/watertrans", TextBox_watertrans.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/thumbnaildefault", cbxThumbnaildefault.Checked ? "true" : "false"));
            // Rebuilds the width*height string that InitConfigs splits.
            nameValues.Add(new QuareNor.Common.NameValue("/configs/thumbnailsize", TextBox_thumbnailwidth.Text.Trim() + '*' + TextBox_thumbnailheight.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/fileservice/enable", rblFileservice.SelectedValue == "1" ? "true" : "false"));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/fileservice/imgurl", txtImgurl.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/fileservice/fileurl", txtFileurl.Text.Trim()));

            if (XmlWriter_SiteConfig.Update(nameValues))
            {
                ShowMessager("配置文件修改成功!", Type_Message.Ok);
            }
            else
            {
                ShowMessager("配置文件修改失败!", Type_Message.Error);
            }
        }

        /// <summary>
        /// Saves the mail server settings; the SSL radio value '1' is stored as 'true' and any
        /// other value as 'false'.
        /// </summary>
        protected void btnEmailConfig_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            List<NameValue> nameValues = new List<NameValue>();
            nameValues.Add(new QuareNor.Common.NameValue("/configs/emails/serviceport", TextBox_emails_serviceport.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/emails/serviceaddress", TextBox_emails_serviceaddress.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/emails/backaddress", TextBox_emails_backaddress.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/emails/nickname", TextBox_emails_nickname.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/emails/account", TextBox_emails_account.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/emails/password", TextBox_emails_password.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/emails/enablessl", rbl_emails_enablessl.SelectedValue == "1" ? "true" : "false"));

            if (XmlWriter_SiteConfig.Update(nameValues))
            {
                ShowMessager("配置邮件修改成功!", Type_Message.Ok);
            }
            else
            {
                ShowMessager("配置邮件修改失败!", Type_Message.Error);
            }
        }

        protected void btnSmsConfig_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            List<NameValue> nameValues = new List<NameValue>();
            // The SMS type is taken from the radio list without trimming; InitConfigs selects it
            // by YmSmsType.ToString().
            nameValues.Add(new QuareNor.Common.NameValue("/configs/ymsms/type", rbl_sms_type.SelectedValue));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/ymsms/account", TextBox_sms_account.Text.Trim()));
            nameValues.Add(new QuareNor.Common.NameValue("/configs/ymsms/password", TextBox_sms_password.Text.Trim()));

            if (XmlWriter_SiteConfig.Update(nameValues))
            {
                ShowMessager("配置短信修改成功!", Type_Message.Ok);
            }
            else
            {
                ShowMessager("配置短信修改失败!", Type_Message.Error);
            }
        }
    }
}
