/*
 * Edits one category's name, order and h_value settings, with its parent shown and its number
 * locked. The first load fills the form and remembers the referring page in a hidden field. Saving
 * reloads the category, applies the form values and then returns to that page or to the list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Category
{
    public class Edit : AdminPager
    {
        /// <summary>
        /// Control fields declared by hand, matching the ids in the page markup.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Literal litParent;
        protected System.Web.UI.WebControls.TextBox txtNo;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected System.Web.UI.WebControls.TextBox txtOrder;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox txtHvalue;
        protected System.Web.UI.WebControls.RadioButtonList rblIsHvalue;
        protected System.Web.UI.WebControls.Button btnEdit;
        protected System.Web.UI.WebControls.HiddenField hidReferrer;

        private string sid;


        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // Category id from the query string; "0" when absent, and non-numeric text makes
            // int.Parse throw later.
            sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();
            if (!IsPostBack)
            {
                BindData();
            }
        }

        private void BindData()
        {
            Category bll = new Category();
            CategoryInfo model = bll.GetCategoryInfo(int.Parse(sid));
            string parentName = "无类别";
            // A parent_id of 0 or less means a top-level category, which keeps the fixed
            // placeholder text.
            if (model.parent_id > 0)
            {
                parentName = bll.GetName(model.parent_id);
            }

            litParent.Text = parentName;

            txtNo.Text = model.no;
            // The number is shown but not editable, and btnEdit_Click does not read txtNo, so the
            // stored number is kept.
            txtNo.Enabled = false;
            txtName.Text = model.name;
            txtOrder.Text = model.order.ToString();
            txtHvalue.Text = model.h_value;
            rblIsHvalue.SelectedValue = (model.is_h_value ? "1" : "0");

            // Captured on the first load only, so after postbacks it still points at the page that
            // opened this form.
            if (hidReferrer.Value.Trim() == "")
            {
                Uri ur = Request.UrlReferrer;
                if (ur != null)
                {
                    hidReferrer.Value = ur.ToString();
                }
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            int id = int.Parse(sid);
            Category bll = new Category();
            // Reloads the stored category and overwrites only the edited fields, so every other
            // property keeps its saved value.
            CategoryInfo model = bll.GetCategoryInfo(id);
            model.name = txtName.Text.Trim();
            // Non-numeric order text makes int.Parse throw.
            model.order = int.Parse(txtOrder.Text.Trim());
            model.h_value = txtHvalue.Text.Trim();
            model.is_h_value = rblIsHvalue.SelectedValue == "1";
            if (bll.Update(model, false))
            {
                string gotoUrl = hidReferrer.Value.Trim();
                string currentUrl = Request.Url != null ? Request.Url.ToString() : Request.RawUrl;

                // With no referrer, or a referrer equal to this page, the user goes back to the
                // category list with the base parameters.
                if (gotoUrl == "" || gotoUrl == currentUrl)
                {
                    Response.Redirect("List.aspx" + base.GetBaseParams("?"));
                }
                else
                {
                    // Otherwise the user sees a success message or goes straight back to the
                    // referring page, depending on IsGotoMessager.
                    if (IsGotoMessager())
                    {
                        ShowMessager("类别修改操作成功!", QuareNor.Cms.Custom.Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(gotoUrl);
                    }
                }
            }
            else
            {
                // 提示类别修改操作失败
                ShowMessager("类别修改操作失败!", QuareNor.Cms.Custom.Type_Message.Error);
            }
        }
    }
}
