/*
 * Adds, edits or deletes a custom field definition for the logged-in admin's system model. On the
 * first request, query key t picks the mode and id picks the field. The mode is kept in hidAction
 * because the submit postback reads it from there. When the database is not Access, the table
 * column is changed through TableHelper before the field record is written.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Field
{
    public partial class SetField : AdminPager
    {
        private Category bllCategory = new Category();
        private Field bllField = new Field();
        /// <summary>
        /// This holds the raw id query text; "0" or "" means no existing field.
        /// </summary>
        private string sid = "0";
        /// <summary>
        /// This is the option value for the drop-down list html type, added in InitData.
        /// </summary>
        public const string htmlType = "dropdownlist";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            string type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();

            // Delete runs straight from the query string on the first request, without a button
            // postback.
            if (!IsPostBack)
            {
                switch (type)
                {
                    case "add":
                        {
                            btnUpdate.Text = " 添加 ";
                            break;
                        }
                    case "edit":
                        {
                            btnUpdate.Text = " 修改 ";
                            // In edit mode the column name cannot be changed.
                            txtColumn.ReadOnly = true;
                            break;
                        }
                    case "delete":
                        {
                            Delete();
                            break;
                        }
                    default:
                        {
                            ShowMessager("字段绑定失败，请从正确路径入口！", MessageType.Unknown);
                            break;
                        }
                }
                // A successful delete redirects first, and Response.Redirect ends the request, so
                // this runs only when delete fails or another mode is used.
                InitData();
                // Saved for the postback, because Page_Load reads t only on the first request.
                hidAction.Value = type;
            }
        }

        private void InitData()
        {
            ddlHtmltype.Items.Clear();
            ddlHtmltype.Items.Add(new ListItem("文本框", "text"));
            ddlHtmltype.Items.Add(new ListItem("多行文本", "textarea"));
            ddlHtmltype.Items.Add(new ListItem("下拉列表", htmlType));
            ddlHtmltype.Items.Add(new ListItem("日期时间", "datetime"));
            ddlHtmltype.Items.Add(new ListItem("编辑器", "editer"));
            ddlHtmltype.Items.Add(new ListItem("附件", "file"));
            ddlHtmltype.Items.Add(new ListItem("图片", "image"));
            ddlHtmltype.Items.Add(new ListItem("隐藏域", "hidden"));

            ddlColtype.Items.Clear();
            ddlColtype.Items.Add(new ListItem("字符串", "string"));
            ddlColtype.Items.Add(new ListItem("整数", "integer"));
            ddlColtype.Items.Add(new ListItem("日期", "datetime"));

            ddlCategory_no_list.Items.Clear();
            DataTable dt = bllCategory.GetSubList(0, true);
            int levelLength=0;
            string no_list;
            string name;
            ListItem newItem;
            // Each category is indented by depth. A row of length 3 gets StringOfChar(2,
            // ideographic space) and then "├ " before its name. Top-level rows are added plain.
            // The option value is the category's no_list.
            foreach (DataRow levelItem in dt.Rows)
            {
                levelLength = Convert.ToInt32(levelItem["no_list_len"]);
                no_list = levelItem["no_list"].ToString().Trim();
                name = levelItem["name"].ToString().Trim();
                newItem = null;
                if (levelLength == 1)
                {
                    newItem = new ListItem(name, no_list);
                }
                else
                {
                    name = "├ " + name;
                    name = Utils.StringOfChar(levelLength - 1, "\u3000") + name;
                    newItem = new ListItem(name, no_list);
                }
                ddlCategory_no_list.Items.Add(newItem);
            }

            // The form is filled only for an existing id. Setting SelectedValue to a value that is
            // not among the options throws ArgumentOutOfRangeException.
            if (sid != "" && sid != "0")
            {
                FieldInfo model = bllField.GetFieldInfo(int.Parse(sid));
                if (model != null)
                {
                    txtColumn.Text = model.column;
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
                }
            }
        }

        private void Delete()
        {
            // The read-only check runs before anything is removed.
            CheckReadOnly();
            FieldInfo model = bllField.GetFieldInfo(int.Parse(sid));
            if (model != null)
            {
                if (!WebConfig.IsAccess)
                {
                    // If dropping the column fails, a message is shown, but the field record below
                    // is still deleted.
                    if (!TableHelper.SqlClient_ModifyTable(Type_FieldAction.delete, model))
                    {
                        ShowMessager("删除字段失败，请手动删除[" + model.column + "]字段！", MessageType.Error);
                    }
                }
                if (bllField.Delete(model.id))
                {
                    Response.Redirect("./Admin.aspx");
                }
                else
                {
                    ShowMessager("字段删除失败！", MessageType.Error);
                }
            }
            else
            {
                ShowMessager("字段删除失败,该字段已经被删除！", MessageType.Error);
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            FieldInfo model = new FieldInfo();
            model.sys_model_id = adminer.sys_model_id;
            model.column = txtColumn.Text.Trim();
            model.column_type = ddlColtype.Text.Trim();
            model.title = txtTitle.Text.Trim();
            model.html_type = ddlHtmltype.SelectedValue.Trim();
            model.html_depth = txtHtmldepth.Text.Trim();
            model.default_value = txtDefaultValue.Text.Trim();
            model.category_no_list = ddlCategory_no_list.SelectedValue.Trim();
            model.is_sub_category = cbxIsbindsub.Checked;
            // A non-numeric order or length throws here, and this handler has no catch.
            model.order = int.Parse(txtOrder.Text.Trim());
            model.length = int.Parse(txtLength.Text.Trim());
            model.message = txtMessage.Text.Trim();

            switch (hidAction.Value)
            {
                case "add":
                    {
                        // A duplicate is detected by the system model and the column name.
                        if (!bllField.Exists(adminer.sys_model_id, model.column))
                        {

                            if (!WebConfig.IsAccess)
                            {
                                // Unlike edit, a failed column add returns at once, so no field
                                // record is created.
                                if (!TableHelper.SqlClient_ModifyTable(Type_FieldAction.add, model))
                                {
                                    ShowMessager("添加字段失败，请手动添加[" + model.column + "]字段！", MessageType.Error);
                                    return;
                                }
                            }
                            if (bllField.Add(model))
                            {
                                Response.Redirect("./Admin.aspx");
                            }
                            else
                            {
                                ShowMessager("添加字段失败！", MessageType.Error);
                            }
                        }
                        else
                        {
                            ShowMessager("添加字段失败，字段已创建！", MessageType.Error);
                        }
                        break;
                    }

                case "edit":
                    {
                        // The id comes from the query string read in Page_Load, not from a form
                        // field.
                        model.id = int.Parse(sid);
                        if (model != null)
                        {
                        if (!WebConfig.IsAccess)
                        {
                            // A failed column update only shows a message, and the field record is
                            // still updated below.
                            if (!TableHelper.SqlClient_ModifyTable(Type_FieldAction.update, model))
                            {
                                ShowMessager("修改字段失败，请手动修改[" + model.column + "]字段！", MessageType.Error);
                            }
                        }
                            if (bllField.Update(model))
                            {
                                Response.Redirect("./Admin.aspx");
                            }
                            else
                            {
                                ShowMessager("修改字段失败！", MessageType.Error);
                            }
                        }
                        else
                        {
                            ShowMessager("修改字段失败，字段为空！", MessageType.Error);
                        }
                        break;
                    }
                default:
                    {
                        // This is reached when hidAction holds neither "add" nor "edit".
                        ShowMessager("字段修改失败，未知操作！", MessageType.Error);
                        break;
                    }
            }
        }
    }
}
