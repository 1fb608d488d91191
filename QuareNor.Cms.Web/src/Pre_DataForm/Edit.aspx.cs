/*
 * Edits one data form record chosen by the id query value. On first load InitData copies the
 * stored record into the controls and hides the HTML boxes. It fills any empty HTML box with a
 * commented sample and clears the matching flag so the page can tell a sample from stored HTML.
 * btnUpdate_Click reloads the record, overwrites every edited field and stores samples as empty.
 * It then saves and either shows a message or returns to the captured referrer.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Pack;
using FredCK.FCKeditorV2;

namespace QuareNor.Cms.Web.Admin.Pre_DataForm
{
    /// <summary>
    /// 编辑数据表单
    /// </summary>
    public partial class Edit : AdminPager
    {
        QuareNor.Cms.BLL.DataForm bllDataForm = new QuareNor.Cms.BLL.DataForm();
        /// <summary>
        /// Kept as text from the query; "0" is also the value used when id is missing.
        /// </summary>
        string sid = "0";

        /// <summary>
        /// InitData sets these to false when the stored HTML was empty and the box shows a sample
        /// instead.
        /// </summary>
        protected bool extNavFlag = true;
        /// <summary>
        /// seaHtmlFlag and bacHtmlFlag follow the same rule for the search and back HTML boxes.
        /// </summary>
        protected bool seaHtmlFlag = true;
        protected bool bacHtmlFlag = true;
        protected bool froHtmlFlag = true;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.CheckPower();
            // Read on every request, so a postback updates the same record that was loaded.
            this.sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();
            if (!IsPostBack)
            {
                this.InitData();
            }
        }

        #region 载入数据
        /// <summary>
        /// 表单通用数据
        /// </summary>
        private void InitData()
        {

            // An empty or "0" id leaves the fields blank, though the referrer is still captured
            // below.
            if (sid != "" && sid != "0")
            {
                // Any other id must parse as an int; a null record also leaves the fields blank.
                DataFormInfo myInfo = bllDataForm.GetDataFormInfo(int.Parse(sid));
                if (myInfo != null)
                {
                    this.txtTitle.Text = myInfo.title;
                    this.txtTableName.Text = myInfo.table_name;
                    this.txtIdName.Text = myInfo.table_id_name;
                    this.txtSearchFields.Text = myInfo.search_fields;

                    // Stored values are set first, so the empty checks below replace only blank
                    // boxes with samples.
                    this.txtExtNavHtml.Text = myInfo.ext_nav;
                    // The HTML boxes are hidden inline, so they are only shown once the page's own
                    // scripts reveal them.
                    this.txtExtNavHtml.Attributes.Add("style", "display:none;");
                    this.txtSearchHtml.Text = myInfo.search_html;
                    this.txtSearchHtml.Attributes.Add("style", "display:none;");
                    this.txtBackHtml.Text = myInfo.back_html;
                    this.txtBackHtml.Attributes.Add("style", "display:none;");

                    this.txtOperateFields.Text = myInfo.operate_fields;

                    // The stored state must match one of rblState's item values, or setting
                    // SelectedValue throws.
                    this.rblState.SelectedValue = myInfo.state.ToString();
                    // is_captcha and is_logined are ints, and only a value of 1 checks the box.
                    this.cbxIsCaptcha.Checked = myInfo.is_captcha == 1;
                    this.cbxIsLogined.Checked = myInfo.is_logined == 1;
                    this.txtAddUrl.Text = myInfo.add_url;
                    this.txtUptUrl.Text = myInfo.upt_url;
                    this.txtDelUrl.Text = myInfo.del_url;

                    //编辑器展示默认值
                    StringBuilder strSb = new StringBuilder();
                    // Each sample starts with "<!--" and ends with "-->". On save, that exact
                    // shape is recognised and stored as empty, so the sample never gets saved.
                    if (txtExtNavHtml.Text.Trim() == "")
                    {
                        extNavFlag = false;
                        strSb.Append("<!-- 示例：\r\n");
                        strSb.Append("<a href=\"../extend/lookdata.aspx?fid={0}&id={1}\" target=\"_blank\">查看</a>\r\n");
                        strSb.Append("说明：{0}表示表单ID,{1}表示数据ID\r\n");
                        // The closing "//-->" still ends in "-->", which the save check relies on
                        // to spot the sample.
                        strSb.Append("//-->");
                        txtExtNavHtml.Text = strSb.ToString();
                    }
                    if (txtSearchHtml.Text.Trim() == "")
                    {
                        seaHtmlFlag = false;
                        // The builder is shared between samples and must be cleared before each
                        // one.
                        strSb.Remove(0, strSb.Length);
                        strSb.Append("<!-- 示例：\r\n");
                        strSb.Append("<input name=\"sqllike\" type=\"hidden\" value=\"field\" />\r\n");
                        strSb.Append("<input name=\"dat_field\" type=\"text\" value=\"\" />\r\n");
                        strSb.Append("说明：sqllike表示模糊匹配的字段，前缀dat_表示提交的字段，field表示要查询的字段名且必须在操作字段中\r\n");
                        strSb.Append("//-->");
                        txtSearchHtml.Text = strSb.ToString();
                    }
                    if (txtBackHtml.Text.Trim() == "")
                    {
                        bacHtmlFlag = false;
                        strSb.Remove(0, strSb.Length);
                        strSb.Append("<!-- 示例：\r\n");
                        strSb.Append("<tr>\r\n");
                        strSb.Append("    <td width=\"145\" align=\"right\" nowrap bgcolor=\"#F4FBFF\">标题:</td>\r\n");
                        strSb.Append("    <td width=\"1040\" bgcolor=\"#F4FBFF\">\r\n");
                        strSb.Append("        <input name=\"dat_field\" type=\"text\" value=\"\" />\r\n");
                        strSb.Append("    </td>\r\n");
                        strSb.Append("</tr>\r\n");
                        strSb.Append("<tr>\r\n");
                        strSb.Append("    <td width=\"145\" align=\"right\" nowrap bgcolor=\"#F4FBFF\">内容:</td>\r\n");
                        strSb.Append("    <td width=\"1040\" bgcolor=\"#F4FBFF\">\r\n");
                        strSb.Append("        <textarea id=\"dat_field\" name=\"dat_field\"></textarea>\r\n");
                        strSb.Append("        <script type=\"text/javascript\">\r\n");
                        strSb.Append("        var oEditor = new FCKeditor(\"dat_field\");\r\n");
                        strSb.Append("        oEditor.BasePath = \"/Tools/Editer/fck/\";\r\n ");
                        strSb.Append("        oEditor.Width = 660;\r\n");
                        strSb.Append("        oEditor.ToolbarSet = \"CustomSimple\";\r\n");
                        strSb.Append("        oEditor.ReplaceTextarea();\r\n");
                        strSb.Append("        editArray[0]=\"dat_field\";\r\n ");
                        strSb.Append("        </script>\r\n \r\n ");
                        strSb.Append("    </td>\r\n");
                        strSb.Append("</tr>\r\n");
                        strSb.Append("说明：editArray表示编辑器数组，前缀dat_表示提交的字段，field表示要处理的字段名且必须在操作字段中\r\n");
                        strSb.Append("另外可以使用loadDropDownList(tarObject, tarValue, url)填充select\r\n ");
                        strSb.Append("//-->");
                        txtBackHtml.Text = strSb.ToString();
                    }
                }
            }

            // The referrer is captured only while the hidden field is empty, so the first page the
            // user came from is kept.
            if (this.hidReferrer.Value.Trim() == "")
            {
                System.Uri ur = Request.UrlReferrer;
                if (ur != null)
                {
                    this.hidReferrer.Value = ur.ToString();
                }
            }
        }
        #endregion

        #region 按钮动作=========================
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            this.CheckReadOnly();
            // The form is reloaded by id and every edited field is overwritten. The id must parse
            // as an int.
            DataFormInfo myInfo = bllDataForm.GetDataFormInfo(int.Parse(sid));
            // GetDataFormInfo must return a record here, or these assignments throw.
            myInfo.title = this.txtTitle.Text.Trim();
            myInfo.table_name = this.txtTableName.Text.Trim();
            myInfo.table_id_name = this.txtIdName.Text.Trim();
            myInfo.search_fields = this.txtSearchFields.Text.Trim();
            // All spaces are removed, e.g. "title, content" becomes "title,content".
            myInfo.operate_fields = this.txtOperateFields.Text.Trim().Replace(" ", "");

            myInfo.ext_nav = this.txtExtNavHtml.Text.Trim();
            // Any value wrapped entirely in one comment counts as the sample and is saved empty.
            // This includes comment-only HTML typed by the user.
            if (myInfo.ext_nav.StartsWith("<!--") && myInfo.ext_nav.EndsWith("-->"))
            {
                myInfo.ext_nav = "";
            }
            myInfo.search_html = this.txtSearchHtml.Text.Trim();
            if (myInfo.search_html.StartsWith("<!--") && myInfo.search_html.EndsWith("-->"))
            {
                myInfo.search_html = "";
            }
            myInfo.back_html = this.txtBackHtml.Text.Trim();
            if (myInfo.back_html.StartsWith("<!--") && myInfo.back_html.EndsWith("-->"))
            {
                myInfo.back_html = "";
            }
            // rblState's values must be integers.
            myInfo.state = int.Parse(this.rblState.SelectedValue);
            // Checkbox state is stored as 1 or 0, matching the == 1 checks on load.
            myInfo.is_captcha = this.cbxIsCaptcha.Checked ? 1 : 0;
            myInfo.is_logined = this.cbxIsLogined.Checked ? 1 : 0;
            myInfo.add_url = this.txtAddUrl.Text.Trim();
            myInfo.upt_url = this.txtUptUrl.Text.Trim();
            myInfo.del_url = this.txtDelUrl.Text.Trim();
            // A failed update shows an error and leaves the user on this page.
            if (bllDataForm.Update(myInfo))
            {
                string _url = hidReferrer.Value.Trim();
                string _url1 = Request.Url != null ? Request.Url.ToString() : Request.RawUrl;
                // With no referrer, or one equal to this page, only a success message is shown.
                // Otherwise IsGotoMessager chooses between that message and a redirect back to the
                // referrer.
                if (_url == "" || _url == _url1)
                {
                    base.ShowMessager("修改成功！", Type_Message.Ok);
                }
                else
                {
                    if (base.IsGotoMessager() == true)
                    {
                        base.ShowMessager("修改成功！", Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(_url);
                    }
                }
            }
            else
            {
                base.ShowMessager("修改失败！", Type_Message.Error);
            }
        }
        #endregion

    }
}
