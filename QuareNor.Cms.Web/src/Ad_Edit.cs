/*
 * Edits an existing ad chosen by the id query value. The first load fills the class list and then
 * every field from the stored record. It also remembers the referring page in a hidden field so
 * that a successful save can return there. The save handler reloads the same record, overwrites it
 * from the form, builds the ad code for non-code types, and then either shows a message or
 * redirects back.
 */
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin
{
    public partial class Ad_Edit : QuareNor.Cms.Page.AdminPager
    {
        QuareNor.Cms.BLL.Ad bllAd = new QuareNor.Cms.BLL.Ad();
        QuareNor.Cms.BLL.AdClass bllAdClass = new QuareNor.Cms.BLL.AdClass();
        /// <summary>
        /// Read on every request, postbacks included, because both BindData and the save handler
        /// load the record by it.
        /// </summary>
        string sid = "";
        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            sid = (Request.QueryString["id"] == null) ? "" : Request.QueryString["id"].Trim();
            if (!IsPostBack)
            {
                // Only set while empty on the first load, so later postbacks still hold the page
                // the user came from rather than this page.
                if (hidReferrer.Value.Trim() == "")
                {
                    System.Uri ur = Request.UrlReferrer;
                    if (ur != null)
                    {
                        this.hidReferrer.Value = ur.ToString();
                    }
                }
                BindData();
            }
        }

        private void BindData()
        {
            System.Data.DataTable dt = bllAdClass.GetList();
            ddlMenu.Items.Clear();
            ddlMenu.Items.Add(new System.Web.UI.WebControls.ListItem("请选择所属分类", ""));
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(name, id);
                ddlMenu.Items.Add(item);                
            }

            // sid must be a numeric id. An empty or non-numeric value makes int.Parse throw before
            // any field is filled.
            AdInfo info = bllAd.GetAdInfo(int.Parse(sid));
            txtTargetUrl.Text = info.target_url;
            txtDescription.Text = info.description;
            txtFilepath.Text = info.file_path;
            // Written with the current culture, and read back with DateTime.Parse under the same
            // culture on save.
            txtStarttime.Text=info.start_time.ToString();
            txtEndtime.Text = info.end_time.ToString();
            rblAdType.SelectedValue = info.type.ToString();
            txtWidth.Text = info.width.ToString();
            txtHeight.Text = info.height.ToString();
            txtTargetid.Text = info.target_html_id;
            txtCodestr.Text = info.code;
            txtOrder.Text = info.order.ToString();
            // Set after the list is filled, because SelectedValue can only pick an item that
            // already exists.
            ddlMenu.SelectedValue = info.class_id.ToString();
            cbxDisabled.Checked = info.disabled;
        }

        protected void btnModify_Click(object sender, System.EventArgs e)
        {
            CheckReadOnly();
            // The stored record is reloaded, so any columns this form does not show keep their
            // saved values.
            AdInfo info = bllAd.GetAdInfo(int.Parse(sid));
            int order = 0; int.TryParse(txtOrder.Text.Trim(), out order);
            info.target_url = txtTargetUrl.Text.Trim();
            info.file_path = txtFilepath.Text.Trim();
            info.description = txtDescription.Text.Trim();
            // A blank start becomes DateTime.MinValue and a blank end becomes DateTime.MaxValue,
            // so an empty box leaves that side open.
            info.start_time = txtStarttime.Text.Trim() == ""?System.DateTime.MinValue : System.DateTime.Parse(txtStarttime.Text.Trim());
            info.end_time = txtEndtime.Text.Trim() == "" ? System.DateTime.MaxValue : System.DateTime.Parse(txtEndtime.Text.Trim());
            info.type = int.Parse(rblAdType.SelectedValue);
            info.width = int.Parse(txtWidth.Text.Trim());
            info.height = int.Parse(txtHeight.Text.Trim());
            info.target_html_id = txtTargetid.Text.Trim();
            info.class_id = int.Parse(ddlMenu.SelectedValue);
            // Type 0 keeps the code the admin typed. Other types take code generated from the
            // record, so target, size, path and target id are set before this point.
            if (info.type == 0)
            {
                info.code = txtCodestr.Text.Trim();
            }
            else
            {
                info.code = bllAd.GetAdCoder(info);
            }
            info.order = order;
            info.disabled = cbxDisabled.Checked;
            if (bllAd.Update(info))
            {
                string ref1 = hidReferrer.Value.Trim();
                string url = this.Request.Url != null ? this.Request.Url.ToString() : this.Request.RawUrl;
                // No referrer, or a referrer equal to this page, shows the message page. Otherwise
                // IsGotoMessager picks between the message and a redirect back.
                if (ref1 == "" || ref1 == url)
                {
                    ShowMessager("修改成功!", QuareNor.Cms.Custom.Type_Message.Ok);
                }
                else
                {
                    if (IsGotoMessager())
                    {
                        ShowMessager("修改成功!", QuareNor.Cms.Custom.Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(ref1);
                    }
                }
            }
            else
            {
                ShowMessager("修改失败!", QuareNor.Cms.Custom.Type_Message.Error);
            }
        }
    }
}
