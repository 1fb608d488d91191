/*
 * Lists the fields defined for the current administrator's system model and turns their stored
 * type codes into readable labels. Page_Load binds the rows once on the first load. For each bound
 * item, Repeater_admin_ItemDataBound fills two Literal controls, one for the HTML input type and
 * one for the column data type.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Field
{
    public partial class Admin : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// One BLL instance, reused for the whole request.
        /// </summary>
        private Field bllField = new Field();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                Repeater_admin_bind();
            }
        }

        private void Repeater_admin_bind()
        {
            // Rows are limited to adminer.sys_model_id, so each model shows only its own fields.
            DataTable dt = bllField.GetBindList(adminer.sys_model_id);
            this.Repeater_admin.DataSource = dt.DefaultView;
            this.Repeater_admin.DataBind();
        }

        protected void Repeater_admin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            System.Web.UI.WebControls.Literal li_html_type = (System.Web.UI.WebControls.Literal)e.Item.FindControl("litHtmltype");
            System.Web.UI.WebControls.Literal li_col_type = (System.Web.UI.WebControls.Literal)e.Item.FindControl("litColtype");
            // The source is a DataView, so each item's DataItem is a DataRowView that carries the
            // html_type and column_type columns.
            DataRowView row = (DataRowView)e.Item.DataItem;
            string html_type = row["html_type"].ToString();
            switch (html_type)
            {
                case "text":
                    li_html_type.Text = "文本框";
                    break;
                case "textarea":
                    li_html_type.Text = "多行文本";
                    break;
                case "dropdownlist":
                    li_html_type.Text = "下拉列表";
                    break;
                case "datetime":
                    li_html_type.Text = "日期时间";
                    break;
                case "editer":
                    li_html_type.Text = "编辑器";
                    break;
                case "file":
                    li_html_type.Text = "附件";
                    break;
                case "image":
                    li_html_type.Text = "图片";
                    break;
                case "hidden":
                    li_html_type.Text = "隐藏域";
                    break;
                // Any code not listed, an empty value included, shows the unknown-type label
                // rather than the raw code.
                default:
                    li_html_type.Text = "未知类型";
                    break;
            }
            // The same variable is reused for the column type; for example "integer" gets the
            // integer label, while "text" falls through to unknown here.
            html_type = row["column_type"].ToString();
            switch (html_type)
            {
                case "string":
                    li_col_type.Text = "字符串";
                    break;
                case "integer":
                    li_col_type.Text = "整数";
                    break;
                case "datetime":
                    li_col_type.Text = "日期";
                    break;
                default:
                    li_col_type.Text = "未知类型";
                    break;
            }
        }
    }
}
