/*
 * Edits the menu JSON of one admin group, chosen by the power query value. The first load stores
 * the referring URL in a hidden field and shows the group name read-only with its current JSON.
 * Saving writes the trimmed JSON back, then returns to the referrer, or shows a success message
 * when there is none.
 */
using System;
using System.Web;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_GroupAdmin
{
    public class SetMenu : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.HiddenField hidReferrer;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.TextBox txtMenuJson;
        protected System.Web.UI.WebControls.Button btnEdit;

        #region 变量
        private GroupAdmin bllGroupAdmin = new GroupAdmin();
        private string groupName = "";
        /// <summary>
        /// Read from the query string on every request, postbacks included, because the save
        /// handler needs it and the field is not kept between requests.
        /// </summary>
        private string power = "";
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            power = Request.QueryString["power"] == null ? "" : Request.QueryString["power"].Trim();
            if (!IsPostBack)
            {
                // The referrer is kept in a hidden field so it survives the postback, where
                // UrlReferrer would point at this page itself.
                if (hidReferrer.Value.Trim() == "")
                {
                    Uri uri = Request.UrlReferrer;
                    if (uri != null)
                    {
                        hidReferrer.Value = uri.ToString();
                    }
                }
                // This call resolves to the private DataBind below, which loads the group by
                // power.
                DataBind();
            }
        }

        private void DataBind()
        {
            GroupAdminInfo model = bllGroupAdmin.GetGroupAdminInfo(power);
            txtName.Text = model.name;
            txtName.Enabled = false;
            txtMenuJson.Text = model.menu_json;
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            if (bllGroupAdmin.UpdateMenuJson(power, txtMenuJson.Text.Trim()))
            {
                string url = hidReferrer.Value.Trim();
                // An empty referrer, or one equal to this page's path, keeps the user here with a
                // message instead of redirecting.
                if (url == "" || url == Request.Path.Trim())
                {
                    ShowMessager("修改成功!", Type_Message.Ok);
                }
                else
                {
                    Response.Redirect(url);
                }
            }
            else
            {
                ShowMessager("修改失败！", Type_Message.Error);
            }
        }
    }
}
