/*
 * Creates a system model from the form and, once the record is stored, builds that model's article
 * table through TableHelper before returning to List.aspx. When SiteConfig.IsAccess is set, every
 * page load shows an error message saying models cannot be added on Access.
 */
using System;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin.Pre_SysModel
{
    public class Add : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtSysModelId;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtDynArticlePath;
        protected global::System.Web.UI.WebControls.TextBox txtExtNavHtml;
        protected global::System.Web.UI.WebControls.TextBox txtSearchHtml;
        protected global::System.Web.UI.WebControls.TextBox txtSearchFields;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDynArticleIseditHtml;
        protected global::System.Web.UI.WebControls.RadioButtonList rblEnable;
        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (SiteConfig.IsAccess)
            {
                ShowMessager("模型添加失败，Access数据库无此项功能", Type_Message.Error);
            }
        }
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            SysModelInfo info = new SysModelInfo();

            // The user types the model id, and the same id is passed to the table builder below.
            info.id = int.Parse(txtSysModelId.Text.Trim());
            info.name = txtName.Text.Trim();
            // enable and article_isedithtml come from the radio lists' selected values, parsed as
            // integers.
            info.enable = int.Parse(rblEnable.SelectedValue);
            // The one path text is assigned to both article_path and dyn_article_path.
            info.article_path = info.dyn_article_path = txtDynArticlePath.Text.Trim();
            info.article_isedithtml = int.Parse(rblDynArticleIseditHtml.SelectedValue);
            info.article_ext_nav = txtExtNavHtml.Text.Trim();
            info.article_search_fields = txtSearchFields.Text.Trim();
            info.article_search_html = txtSearchHtml.Text.Trim();

            if (new SysModel().Add(info))
            {
                // The table is created only after Add returns true, so a failed add leaves no
                // table behind and shows the error message instead.
                QuareNor.Cms.Utility.TableHelper.SqlClient_CreateArticleTable(info.id);
                Response.Redirect("List.aspx");
            }
            else
            {
                ShowMessager("模型添加失败！");
            }
        }
    }
}
