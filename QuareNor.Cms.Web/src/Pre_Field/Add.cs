/*
 * Adds a field to the model whose id comes from the "gid" query string value. On the first load it
 * fills the HTML-control, data-type and category dropdowns. The category dropdown is indented by
 * depth, and its item values are the no_list paths. On submit it refuses a duplicate field record.
 * When the database is not Access and the physical column is missing, it first alters the table
 * through TableHelper. Only after that does it store the field record and return to the list page.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Field
{
    /// <summary>
    /// Field_Add:后台模型字段添加页面
    /// </summary>
    public class Add : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txtColumn;
        protected DropDownList ddlColtype;
        protected TextBox txtLength;
        protected TextBox txtTitle;
        protected TextBox txtMessage;
        protected DropDownList ddlHtmltype;
        protected DropDownList ddlCategory_no_list;
        protected CheckBox cbxIsbindsub;
        protected TextBox txtListValue;
        protected TextBox txtHtmldepth;
        protected TextBox txtDefaultValue;
        protected TextBox txtOrder;
        protected HiddenField hidAction;
        protected Button btnUpdate;

        private Category bllCategory = new Category();
        private Field bllField = new Field();
        private int sysModelId = 0;

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // TryParse leaves sysModelId at 0 for a missing or non-numeric gid. The load then
            // stops with an error before the dropdowns are filled.
            int.TryParse(Request.QueryString["gid"], out sysModelId);
            if (sysModelId == 0)
            {
                ShowMessager("添加字段失败，模型参数为空！", Type_Message.Error);
                return;
            }
            if (!IsPostBack)
            {
                InitData();
            }
        }

        //初始化页面
        private void InitData()
        {
            ddlHtmltype.Items.Clear();
            ddlHtmltype.Items.Add(new ListItem("文本框", "text"));
            ddlHtmltype.Items.Add(new ListItem("多行文本", "textarea"));
            ddlHtmltype.Items.Add(new ListItem("下拉列表", "dropdownlist"));
            ddlHtmltype.Items.Add(new ListItem("日期时间", "datetime"));
            ddlHtmltype.Items.Add(new ListItem("编辑器", "editer"));
            ddlHtmltype.Items.Add(new ListItem("附件", "file"));
            ddlHtmltype.Items.Add(new ListItem("图片", "image"));
            ddlHtmltype.Items.Add(new ListItem("相册集", "piclist"));
            ddlHtmltype.Items.Add(new ListItem("单选框", "radio"));
            ddlHtmltype.Items.Add(new ListItem("复选框", "checkbox"));
            ddlHtmltype.Items.Add(new ListItem("隐藏域", "hidden"));
            ddlHtmltype.Items.Add(new ListItem("地图", "map"));

            ddlColtype.Items.Clear();
            ddlColtype.Items.Add(new ListItem("字符串", "string"));
            ddlColtype.Items.Add(new ListItem("整数", "integer"));
            ddlColtype.Items.Add(new ListItem("日期", "datetime"));

            //绑定类别列表
            ddlCategory_no_list.Items.Clear();
            DataTable dt = bllCategory.GetSubList(0, true);
            foreach (DataRow dr in dt.Rows)
            {
                // Category rows are indented by their no_list_len depth. Depth 1 shows the bare
                // name. Deeper rows get "├ " and a prefix that Utils.StringOfChar builds from
                // depth minus one and the ideographic space U+3000, so depth 3 passes 2.
                int length = Convert.ToInt32(dr["no_list_len"]);
                string uid = dr["no_list"].ToString().Trim();
                string name = dr["name"].ToString().Trim();

                ListItem li = null;
                if (length == 1)
                {
                    // The list item value is the category's no_list path, which is later stored as
                    // category_no_list.
                    li = new ListItem(name, uid);

                }
                else
                {
                    name = "├ " + name;
                    name = Utils.StringOfChar(length - 1, "\u3000") + name;
                    li = new ListItem(name, uid);
                }
                ddlCategory_no_list.Items.Add(li);
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            FieldInfo modelInfo = new FieldInfo();
            modelInfo.sys_model_id = sysModelId;
            modelInfo.column = txtColumn.Text.Trim();
            // Adding an int to a string concatenates them, so model 5 with column "title" gives
            // column_index "5title".
            modelInfo.column_index = modelInfo.sys_model_id + modelInfo.column;
            // For a DropDownList, Text returns the selected value, such as "integer".
            modelInfo.column_type = ddlColtype.Text.Trim();
            modelInfo.title = txtTitle.Text.Trim();
            modelInfo.html_type = ddlHtmltype.SelectedValue.Trim();
            modelInfo.html_depth = txtHtmldepth.Text.Trim();
            modelInfo.default_value = txtDefaultValue.Text.Trim();
            modelInfo.category_no_list = ddlCategory_no_list.SelectedValue.Trim();
            modelInfo.is_sub_category = cbxIsbindsub.Checked;
            // Order and length go through int.Parse, so blank or non-numeric input throws.
            modelInfo.order = int.Parse(txtOrder.Text.Trim());
            modelInfo.length = int.Parse(txtLength.Text.Trim());
            modelInfo.message = txtMessage.Text.Trim();
            modelInfo.list_value = txtListValue.Text.Trim();

            if (bllField.Exists(sysModelId, modelInfo.column))
            {
                ShowMessager("添加字段失败，字段已存在！", Type_Message.Error);
            }
            else
            {
                // Only non-Access databases get the column created by running a table change. On
                // Access the field record is added without touching the table.
                if (!SiteConfig.IsAccess)
                {
                    //非access数据访问时通过执行增加字段sql来创建字段
                    if (!bllField.ExistsField(sysModelId, modelInfo.column))
                    {
                        bool result = TableHelper.SqlClient_ModifyTable(Type_FieldAction.add, modelInfo);
                        if (!result)
                        {
                            ShowMessager("添加字段失败，请手动添加[" + modelInfo.column + "]字段！", Type_Message.Error);
                            return;
                        }
                    }
                }

                if (bllField.Add(modelInfo))
                {
                    // GetBaseParams supplies the query string for the list page, starting it with
                    // "?".
                    Response.Redirect("./List.aspx" + GetBaseParams("?"));
                }
                else
                {
                    ShowMessager("添加字段失败！", Type_Message.Error);
                }
            }
        }
    }
}
