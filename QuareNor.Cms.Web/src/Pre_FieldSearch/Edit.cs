/*
 * Edits one field-search entry. On first load it fills the form from the stored record and
 * remembers the referring page; on save it reloads that record, overwrites it from the form and
 * sends the user back. The query values "id" and "gid" are parsed in every request, so the click
 * handler, which runs after Page_Load on postback, sees them.
 */
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_FieldSearch
{
    public partial class Edit : QuareNor.Cms.Page.AdminPager
    {
        QuareNor.Cms.BLL.FieldSearch bllFieldSearch = new QuareNor.Cms.BLL.FieldSearch();
        /// <summary>
        /// TryParse leaves both at 0 when the parameter is absent or not a number.
        /// </summary>
        int infoId = 0, sysModelId = 0;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            int.TryParse(Request.QueryString["id"], out infoId);
            int.TryParse(Request.QueryString["gid"], out sysModelId);
            if (!IsPostBack)
            {
                InitData(infoId);
            }
        }

        private void InitData(int id)
        {
            FieldSearchInfo info = bllFieldSearch.GetFieldSearchInfo(id);

            if (info != null)
            {

                this.txtName.Text = info.column;
                ddlColtype.SelectedValue = info.type;
                this.txtTitle.Text = info.title;
                ddlSymtype.SelectedValue = info.symbol;
                this.txtDefaultValue.Text = info.default_value;

            }
            // The referrer is stored only on the first visit. The hidden field then survives
            // postbacks, so the page the user came from is never replaced by this page.
            if (hidReferrer.Value.Trim() == "")
            {
                System.Uri ur = Request.UrlReferrer;
                if (ur != null)
                {
                    this.hidReferrer.Value = ur.ToString();
                }
            }
        }

        protected void btnUpdate_Click(object sender, System.EventArgs e)
        {
            CheckReadOnly();
            FieldSearchInfo info = bllFieldSearch.GetFieldSearchInfo(infoId);

            info.sys_model_id = sysModelId;
            info.column = this.txtName.Text.Trim();
            // Joins the model id and the column text by string concatenation, so model 3 and
            // column "price" give "3price".
            info.column_index = info.sys_model_id + info.column;
            info.title = txtTitle.Text.Trim();
            info.type = ddlColtype.SelectedValue.Trim();
            info.symbol = ddlSymtype.SelectedValue.Trim();
            info.type_text = ddlColtype.SelectedItem.Text.Trim();
            info.symbol_text = ddlSymtype.SelectedItem.Text.Trim();
            info.default_value = txtDefaultValue.Text.Trim();
            string[] query_data = new BLL.Field().GetFieldArr(info.sys_model_id, info.column);
            if (query_data != null)
            {
                info.category_no_list = query_data[0];
                // Only the text "1" in the second element counts as true.
                info.is_sub_category = query_data[1] == "1";
            }

            if (bllFieldSearch.Update(info))
            {
                string ref1 = hidReferrer.Value.Trim();
                string url = this.Request.Url != null ? this.Request.Url.ToString() : this.Request.RawUrl;
                // With no stored referrer, or one equal to this page's own URL, the user is sent
                // to List.aspx instead.
                if (ref1 != "" && ref1 != url)
                {
                    if (IsGotoMessager())
                    {
                        ShowMessager("修改成功！", QuareNor.Cms.Custom.Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(ref1);
                    }
                }
                else
                {
                    Response.Redirect("./List.aspx" + GetBaseParams("?"));
                }
                
            }
            else
            {
                ShowMessager("修改字段查询失败！", QuareNor.Cms.Custom.Type_Message.Error);
            }
        }
    }
}
