/*
 * Adds a search field for one content model. Page_Load takes the model id from gid. On submit the
 * form is copied into a new record, and category settings are borrowed from the matching content
 * field. The record is saved only if that field exists, and then the list page opens.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin.Pre_FieldSearch
{
    public class Add : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtName;

        private FieldSearch bllFieldSearch = new FieldSearch();

        protected System.Web.UI.WebControls.TextBox txtTitle;
        protected System.Web.UI.WebControls.DropDownList ddlColtype;
        protected System.Web.UI.WebControls.DropDownList ddlSymtype;
        protected System.Web.UI.WebControls.TextBox txtDefaultValue;
        protected System.Web.UI.WebControls.HiddenField hidAction;
        protected System.Web.UI.WebControls.Button btnUpdate;

        private int sysModelId = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            int.TryParse(Request.QueryString["gid"], out sysModelId);
            // With no valid gid an error is shown, and sysModelId stays 0 for the click handler.
            if (sysModelId == 0)
            {
                ShowMessager("添加字段失败，模型参数为空！", QuareNor.Cms.Custom.Type_Message.Error);
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            FieldSearchInfo model = new FieldSearchInfo();
            model.sys_model_id = sysModelId;
            model.column = txtName.Text.Trim();
            model.column_index = model.sys_model_id + model.column;
            model.title = txtTitle.Text.Trim();
            model.type = ddlColtype.SelectedValue.Trim();
            model.symbol = ddlSymtype.SelectedValue.Trim();
            // Besides the codes, the display text of the chosen type and operator is stored too.
            model.type_text = ddlColtype.SelectedItem.Text.Trim();
            model.symbol_text = ddlSymtype.SelectedItem.Text.Trim();
            model.default_value = txtDefaultValue.Text.Trim();

            // When the content field is found, its first entry gives the category list, and a
            // second entry of "1" marks that subcategories are included. Otherwise both keep their
            // defaults.
            string[] categoryArr = new Field().GetFieldArr(model.sys_model_id, model.column);
            if (categoryArr != null)
            {
                model.category_no_list = categoryArr[0];
                model.is_sub_category = categoryArr[1] == "1";
            }
            // The existence check runs after the model is built; a column missing from the content
            // table stops the add with an error.
            if (!new Field().ExistsField(sysModelId, model.column))
            {
                ShowMessager("添加字段查询失败，字段不在内容表中！", QuareNor.Cms.Custom.Type_Message.Error);
            }
            else if (!bllFieldSearch.Add(model))
            {
                ShowMessager("添加字段查询失败！", QuareNor.Cms.Custom.Type_Message.Error);
            }
            else
            {
                Response.Redirect("./List.aspx" + base.GetBaseParams("?"));
            }
        }
    }
}
