/*
 * Shows and saves the site's filter string, held in the shared QuareNor.Cms.BLL.Sys.Info object.
 * The first GET copies str_filter into the text box. The image button writes the trimmed text back
 * into that shared object and then calls UpdateStrfilter. UpdateStrfilter takes no argument, so it
 * relies on that assignment having been made first.
 */
using System;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public class SetStrfilter : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtStrfilter;
        protected global::System.Web.UI.WebControls.ImageButton imgBtnUpdate;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                InitData();
            }
        }
        private void InitData()
        {
            txtStrfilter.Text = QuareNor.Cms.BLL.Sys.Info.str_filter;
        }
        protected void imgBtnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            // Trimmed, so leading and trailing spaces never reach the saved filter.
            QuareNor.Cms.BLL.Sys.Info.str_filter = txtStrfilter.Text.Trim();
            if (QuareNor.Cms.BLL.Sys.UpdateStrfilter())
            {
                ShowMessager("修改过滤字符成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("修改过滤字符失败！");
            }
        }
    }
}
