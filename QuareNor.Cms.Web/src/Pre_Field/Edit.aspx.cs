/*
 * Edits one custom content field of a model. On first load InitData fills the control-type,
 * column-type and category lists, loads the field chosen by the id in the query string, and keeps
 * the referring page. On submit the field is reloaded and overwritten from the form. The physical
 * table column is changed first unless the site runs on Access, and only then is the field record
 * saved before returning to the referrer or the list.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;


namespace QuareNor.Cms.Web.Admin.Pre_Field
{
    /// <summary>
    /// 编辑字段
    /// </summary>
    public partial class Edit : AdminPager
    {
        private Category bllCategory = new Category();
        private Field bllField = new Field();
        private int infoId = 0;
        private int sysModelId = 0;

        #region 页面加载===========================
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // TryParse keeps 0 when id or gid is absent or not a number; gid is the model group
            // later written into the field.
            int.TryParse(Request.QueryString["id"], out infoId); //字段ID（主键）
            int.TryParse(Request.QueryString["gid"], out sysModelId);
            if (!(IsPostBack))
            {
                this.InitData(infoId);
            }
        }
        #endregion

        // 初始化页面数据项
        private void InitData(int id)
        {
            #region 控件类型==dll=========================
            // The option values are the html_type codes stored on the field and turned back into
            // labels on the field list page, so both sets must stay in step. Clearing first keeps
            // the items from being added twice.
            this.ddlHtmltype.Items.Clear();
            this.ddlHtmltype.Items.Add(new ListItem("文本框", "text"));
            this.ddlHtmltype.Items.Add(new ListItem("多行文本", "textarea"));
            this.ddlHtmltype.Items.Add(new ListItem("下拉列表", "dropdownlist"));
            this.ddlHtmltype.Items.Add(new ListItem("日期时间", "datetime"));
            this.ddlHtmltype.Items.Add(new ListItem("编辑器", "editer"));
            this.ddlHtmltype.Items.Add(new ListItem("附件", "file"));
            this.ddlHtmltype.Items.Add(new ListItem("图片", "image"));
            this.ddlHtmltype.Items.Add(new ListItem("相册集", "piclist"));
            this.ddlHtmltype.Items.Add(new ListItem("单选框", "radio"));
            this.ddlHtmltype.Items.Add(new ListItem("复选框", "checkbox"));
            this.ddlHtmltype.Items.Add(new ListItem("隐藏域", "hidden"));
            this.ddlHtmltype.Items.Add(new ListItem("地图", "map"));
            #endregion

            #region 字段类型==dll=========================
            this.ddlColtype.Items.Clear();
            this.ddlColtype.Items.Add(new ListItem("字符串", "string"));
            this.ddlColtype.Items.Add(new ListItem("整数", "integer"));
            this.ddlColtype.Items.Add(new ListItem("日期", "datetime"));
            #endregion

            #region 绑定类别==dll============================
            this.ddlCategory_no_list.Items.Clear();
            DataTable dt = bllCategory.GetSubList(0, true);
            foreach (DataRow dr in dt.Rows)
            {
                int no_list_len = Convert.ToInt32(dr["no_list_len"]);
                string no_list = dr["no_list"].ToString().Trim();
                string name = dr["name"].ToString().Trim();
                ListItem item = null;
                // Rows with no_list_len 1 are top level and show the bare name. Deeper rows get a
                // "├ " marker after a prefix that Utils.StringOfChar builds from no_list_len - 1
                // and a full-width space, so nesting shows as indentation. The value is always
                // no_list.
                if (no_list_len == 1)
                    item = new ListItem(name, no_list);
                else
                {
                    name = "├ " + name;
                    name = Utils.StringOfChar(no_list_len - 1, "　") + name;
                    item = new ListItem(name, no_list);
                }
                this.ddlCategory_no_list.Items.Add(item);
            }
            #endregion

            if (infoId > 0)
            {
                FieldInfo model = bllField.GetFieldInfo(infoId);
                if (model != null)
                {
                    txtColumn.Text = model.column;
                    // SelectedValue accepts only a value present in the list, so stored codes must
                    // match the options added above.
                    ddlColtype.SelectedValue = model.column_type;
                    txtTitle.Text = model.title;
                    ddlHtmltype.SelectedValue = model.html_type;
                    txtHtmldepth.Text = model.html_depth;
                    txtDefaultValue.Text = model.default_value;
                    ddlCategory_no_list.SelectedValue = model.category_no_list;
                    cbxIsbindsub.Checked = model.is_sub_category;
                    txtOrder.Text = model.order.ToString();
                    txtLength.Text = model.length.ToString();
                    txtMessage.Text = model.message;
                    txtListValue.Text = model.list_value;
                }
            }

            // The referrer is captured only on the first load, and the hidden field keeps it
            // across postbacks as the return target.
            if (this.hidReferrer.Value.Trim() == "")
            {
                Uri urlReferrer = Request.UrlReferrer;
                if (urlReferrer != null)
                {
                    this.hidReferrer.Value = urlReferrer.ToString();
                }
            }
        }

        /// <summary>
        /// “提交”按钮 - 编辑
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // 判断是否为演示系统
            CheckReadOnly();

            #region 更新信息记录=========================
            // The field is reloaded by id and each editable property is overwritten. Its model
            // group is replaced by the gid from the query string, which is 0 when gid is missing.
            FieldInfo model = bllField.GetFieldInfo(infoId);
            model.sys_model_id = sysModelId;
            model.column = txtColumn.Text.Trim();
            // The index is the model id followed by the column name, e.g. model 3 and column
            // "price" give "3price".
            model.column_index = model.sys_model_id + model.column;
            // For a DropDownList, Text returns the selected value, so this stores the type code
            // rather than its label.
            model.column_type = ddlColtype.Text.Trim();
            model.title = txtTitle.Text.Trim();
            model.html_type = ddlHtmltype.SelectedValue.Trim();
            model.html_depth = txtHtmldepth.Text.Trim();
            model.default_value = txtDefaultValue.Text.Trim();
            model.category_no_list = ddlCategory_no_list.SelectedValue.Trim();
            model.is_sub_category = cbxIsbindsub.Checked;
            // int.Parse throws on a blank or non-numeric order or length, so these boxes must hold
            // whole numbers.
            model.order = int.Parse(txtOrder.Text.Trim());
            model.length = int.Parse(txtLength.Text.Trim());
            model.message = txtMessage.Text.Trim();
            model.list_value = txtListValue.Text.Trim();


            // 如果不是Access数据库
            if (!SiteConfig.IsAccess)
            {
                // 修改表中的字段
                if (!TableHelper.SqlClient_ModifyTable(Type_FieldAction.update, model))
                {
                    // If the table column cannot be altered, the field record is not saved and the
                    // message names the column to change by hand.
                    this.ShowMessager("修改字段失败，请手动修改[" + model.column + "]字段！", Type_Message.Error);
                    return;
                }
            }

            if (bllField.Update(model))
            {
                // 返回到引用页面
                string referrer = this.hidReferrer.Value.Trim();         // 引用页
                string reqrawurl = (Request.Url != null) ? Request.Url.ToString() : Request.RawUrl; // 当前页
                if (referrer != "" && referrer != reqrawurl)
                {
                    if (this.IsGotoMessager())
                    {
                        this.ShowMessager("修改成功！", Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(referrer);
                    }
                }
                // Response.Redirect(referrer) ends the response, so this line is reached when the
                // referrer is blank or equals the current URL, or after the success message above.
                Response.Redirect("./List.aspx" + GetBaseParams("?"));
            }
            else
            {
                this.ShowMessager("修改字段失败！", Type_Message.Error);
            }
            #endregion
        }
    }
}
