/*
 * Admin page for creating an extended data form record. On first load it fills three hidden text
 * boxes with sample HTML wrapped in an HTML comment, giving a template for the navigation, search
 * and back-end field markup. On submit it copies the inputs into a DataFormInfo and treats any box
 * still holding only such a commented sample as empty. It then saves through DataForm.Add,
 * redirecting to the list page on success or showing an error message on failure.
 */
using System;
using System.Text;
using System.Web;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_DataForm
{
    /// <summary>
    /// 添加扩展表单
    /// </summary>
    public class Add : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtTableName;
        protected System.Web.UI.WebControls.TextBox txtIdName;
        protected System.Web.UI.WebControls.TextBox txtTitle;
        protected System.Web.UI.WebControls.TextBox txtAddUrl;
        protected System.Web.UI.WebControls.TextBox txtUptUrl;
        protected System.Web.UI.WebControls.TextBox txtDelUrl;
        protected System.Web.UI.WebControls.TextBox txtExtNavHtml;
        protected System.Web.UI.WebControls.TextBox txtSearchHtml;
        protected System.Web.UI.WebControls.TextBox txtBackHtml;
        protected System.Web.UI.WebControls.TextBox txtSearchFields;
        protected System.Web.UI.WebControls.TextBox txtOperateFields;
        protected System.Web.UI.WebControls.CheckBox cbxIsLogined;
        protected System.Web.UI.WebControls.CheckBox cbxIsCaptcha;
        protected System.Web.UI.WebControls.RadioButtonList rblState;
        protected System.Web.UI.WebControls.Button btnUpdate;

        #region 变量
        /// <summary>
        /// 扩展信息操作对象
        /// </summary>
        private DataForm bllDataForm = new DataForm();
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // The samples are written only on the first request, so a postback keeps what the user
            // typed.
            if (!IsPostBack)
            {
                StringBuilder builder = new StringBuilder();
                // The boxes start hidden through an inline style; the commented sample text placed
                // in them is what btnUpdate_Click later recognises and discards.
                txtExtNavHtml.Attributes.Add("style", "display:none;");
                builder.Append("<!-- 示例：\r\n");
                builder.Append("<a href=\"../extend/lookdata.aspx?fid={0}&id={1}\" target=\"_blank\">查看</a>\r\n");
                builder.Append("说明：{0}表示表单ID,{1}表示数据ID\r\n");
                builder.Append("//-->");
                txtExtNavHtml.Text = builder.ToString();

                txtSearchHtml.Attributes.Add("style", "display:none;");
                // Clears the builder so the same instance can be reused for the next sample.
                builder.Remove(0, builder.Length);
                builder.Append("<!-- 示例：\r\n");
                builder.Append("<input name=\"sqllike\" type=\"hidden\" value=\"field\" />\r\n");
                builder.Append("<input name=\"dat_field\" type=\"text\" value=\"\" />\r\n");
                builder.Append("说明：sqllike表示模糊匹配的字段，前缀dat_表示提交的字段，field表示要查询的字段名且必须在操作字段中\r\n");
                builder.Append("//-->");
                txtSearchHtml.Text = builder.ToString();

                // The back-end sample shows one plain field and one rich-text field that registers
                // its editor in editArray; fields carry the dat_ prefix and must be among the
                // operate fields.
                txtBackHtml.Attributes.Add("style", "display:none;");
                builder.Remove(0, builder.Length);
                builder.Append("<!-- 示例：\r\n");
                builder.Append("<tr>\r\n");
                builder.Append("    <td width=\"145\" align=\"right\" nowrap bgcolor=\"#F4FBFF\">标题:</td>\r\n");
                builder.Append("    <td width=\"1040\" bgcolor=\"#F4FBFF\">\r\n");
                builder.Append("        <input name=\"dat_field\" type=\"text\" value=\"\" />\r\n");
                builder.Append("    </td>\r\n");
                builder.Append("</tr>\r\n");
                builder.Append("<tr>\r\n");
                builder.Append("    <td width=\"145\" align=\"right\" nowrap bgcolor=\"#F4FBFF\">内容:</td>\r\n");
                builder.Append("    <td width=\"1040\" bgcolor=\"#F4FBFF\">\r\n");
                builder.Append("        <textarea id=\"dat_field\" name=\"dat_field\"></textarea>\r\n");
                builder.Append("        <script type=\"text/javascript\">\r\n");
                builder.Append("        var oEditor = new FCKeditor(\"dat_field\");\r\n");
                builder.Append("        oEditor.BasePath = \"/Tools/Editer/fck/\";\r\n ");
                builder.Append("        oEditor.Width = 660;\r\n");
                builder.Append("        oEditor.ToolbarSet = \"CustomSimple\";\r\n");
                builder.Append("        oEditor.ReplaceTextarea();\r\n");
                builder.Append("        editArray[0]=\"dat_field\";\r\n ");
                builder.Append("        </script>\r\n \r\n ");
                builder.Append("    </td>\r\n");
                builder.Append("</tr>\r\n");
                builder.Append("说明：editArray表示编辑器数组，前缀dat_表示提交的字段，field表示要处理的字段名且必须在操作字段中\r\n");
                builder.Append("另外可以使用loadDropDownList(tarObject, tarValue, url)填充select\r\n ");
                builder.Append("//-->");
                txtBackHtml.Text = builder.ToString();
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // The read-only check runs before any input is read or saved.
            CheckReadOnly();

            DataFormInfo model = new DataFormInfo();
            model.title = txtTitle.Text.Trim();
            model.table_name = txtTableName.Text.Trim();
            model.table_id_name = txtIdName.Text.Trim();
            model.search_fields = txtSearchFields.Text.Trim();
            // Every space is removed, so "a, b" is stored as "a,b".
            model.operate_fields = txtOperateFields.Text.Trim().Replace(" ", "");

            model.ext_nav = txtExtNavHtml.Text.Trim();
            // A value that still starts with <!-- and ends with --> is taken as the untouched
            // sample and stored as empty; any markup wrapped entirely in one comment is dropped
            // the same way.
            if (model.ext_nav.StartsWith("<!--") && model.ext_nav.EndsWith("-->"))
            {
                model.ext_nav = "";
            }

            // Same rule as for ext_nav.
            model.search_html = txtSearchHtml.Text.Trim();
            if (model.search_html.StartsWith("<!--") && model.search_html.EndsWith("-->"))
            {
                model.search_html = "";
            }

            // Same rule for the back-end markup.
            model.back_html = txtBackHtml.Text.Trim();
            if (model.back_html.StartsWith("<!--") && model.back_html.EndsWith("-->"))
            {
                model.back_html = "";
            }

            // int.Parse throws when no state option is selected, because SelectedValue is then
            // empty.
            model.state = int.Parse(rblState.SelectedValue);
            // Checkbox flags are stored as 1 or 0.
            model.is_captcha = cbxIsCaptcha.Checked ? 1 : 0;
            model.is_logined = cbxIsLogined.Checked ? 1 : 0;
            model.add_url = txtAddUrl.Text.Trim();
            model.upt_url = txtUptUrl.Text.Trim();
            model.del_url = txtDelUrl.Text.Trim();

            if (bllDataForm.Add(model))
            {
                Response.Redirect("./List.aspx" + GetBaseParams("?"));
            }
            else
            {
                ShowMessager("添加失败！", Type_Message.Error);
            }
        }
    }
}
