/*
 * Lets an admin add, edit or delete one field search entry, chosen by the query-string action "t"
 * and record "id". On first load, Page_Load sets the button caption or deletes at once, then fills
 * the form from the stored record. The action is kept in a hidden field so that btnUpdate_Click
 * can branch on it after postback. The sid field is set again on every request and is shared by
 * InitData, Delete and the save handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_FieldSearch
{
    public partial class SetField : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// One business object serves loading, deleting, adding and updating for this page.
        /// </summary>
        FieldSearch bllFieldSearch = new FieldSearch();

        /// <summary>
        /// "0" means no record; Page_Load sets this before any other handler reads it, postbacks
        /// included.
        /// </summary>
        private string sid = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            //权限验证
            this.CheckPower();

            // A missing "t" becomes an empty string, which falls to the default case and shows an
            // error message.
            string action = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();

            //表单初始化
            if (!IsPostBack)
            {
                // Delete runs during the GET itself, while add and edit only set the caption;
                // after any case, InitData still runs.
                switch (action)
                {
                    case "add":
                        btnUpdate.Text = " 添加 ";
                        break;
                    case "edit":
                        btnUpdate.Text = " 修改 ";
                        break;
                    case "delete":
                        Delete();
                        break;
                    default:
                        this.ShowMessager("字段绑定失败，请从正确路径入口！", QuareNor.Cms.Custom.MessageType.Error);
                        break;
                }
                //数据初始化
                InitData();
                // Stored so the postback handler knows whether to add or edit without reading the
                // query string again.
                hidAction.Value = action;
            }
        }

        private void InitData()
        {
            // With no id, as for a new entry, the controls keep their default values.
            if (sid != "" && sid != "0")
            {
                FieldSearchInfo model = bllFieldSearch.GetFieldSearchInfo(int.Parse(sid));
                if (model != null)
                {
                    txtName.Text = model.column;
                    // The stored type and symbol are selected by value, so they must match items
                    // in the lists.
                    ddlColtype.SelectedValue = model.type;
                    txtTitle.Text = model.title;
                    ddlSymtype.SelectedValue = model.symbol;
                    txtDefaultValue.Text = model.default_value;
                }
            }
        }

        private void Delete()
        {
            this.CheckReadOnly();

            // A successful delete goes back to the list; a false result shows an error.
            if (bllFieldSearch.Delete(int.Parse(sid)))
            {
                Response.Redirect("./Admin.aspx");
            }
            else
            {
                this.ShowMessager("字段删除失败,该字段已经被删除！", QuareNor.Cms.Custom.MessageType.Error);
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            this.CheckReadOnly();

            FieldSearchInfo model = new FieldSearchInfo();
            // The entry is tied to the current adminer's sys_model_id, and the duplicate check
            // below uses the same key.
            model.sys_model_id = adminer.sys_model_id;
            model.column = txtName.Text.Trim();
            model.title = txtTitle.Text.Trim();
            model.type = ddlColtype.SelectedValue.Trim();
            model.symbol = ddlSymtype.SelectedValue.Trim();
            // Both the selected value and its display text are saved.
            model.type_text = ddlColtype.SelectedItem.Text.Trim();
            model.symbol_text = ddlSymtype.SelectedItem.Text.Trim();
            model.default_value = txtDefaultValue.Text.Trim();

            // When an array comes back, item 0 becomes the category list and item 1 sets the
            // sub-category flag: "1" gives true, and anything else, such as "0", gives false.
            string[] fieldArr = (new Field()).GetFieldArr(model.sys_model_id, model.column);
            if (fieldArr != null)
            {
                model.category_no_list = fieldArr[0];
                model.is_sub_category = fieldArr[1]=="1";
            }

            if (hidAction.Value == "add")
            {
                // The same column cannot be added twice under one model; a duplicate shows a
                // message instead.
                if (!bllFieldSearch.Exists(adminer.sys_model_id, model.column))
                {
                    if (bllFieldSearch.Add(model))
                    {
                        Response.Redirect("./Admin.aspx");
                    }
                    else
                    {
                        this.ShowMessager("添加字段查询失败！", QuareNor.Cms.Custom.MessageType.Error);
                    }
                }
                else
                {
                    this.ShowMessager("添加字段查询失败，字段已创建！", QuareNor.Cms.Custom.MessageType.Error);
                }
            }
            else if (hidAction.Value == "edit")
            {
                // Edit takes its id from sid, which was read from the query string again on this
                // postback.
                model.id = int.Parse(sid);
                if (model != null)
                {
                    if (bllFieldSearch.Update(model))
                    {
                        Response.Redirect("./Admin.aspx");
                    }
                    else
                    {
                        this.ShowMessager("修改字段查询失败！", QuareNor.Cms.Custom.MessageType.Error);
                    }
                }
                else
                {
                    this.ShowMessager("修改字段查询失败，字段为空！", QuareNor.Cms.Custom.MessageType.Error);
                }
            }
            else
            {
                this.ShowMessager("字段查询修改失败，未知操作！", QuareNor.Cms.Custom.MessageType.Error);
            }
        }
    }
}
