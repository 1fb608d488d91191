/*
 * Replaces text in stored templet paths. The button handler takes the old and new strings from two
 * text boxes, trims them, and passes them to the templet business object with id -1. It then
 * reports how many paths were changed. Page_Load only checks power, so all the work happens on the
 * click.
 */
using System;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
    public class Pre_Replace : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtOldString;
        protected global::System.Web.UI.WebControls.TextBox txtNewString;
        protected global::System.Web.UI.WebControls.HiddenField hidAction;
        protected global::System.Web.UI.WebControls.Button btnUpdate;

        QuareNor.Cms.BLL.Templet bllTemplet = new QuareNor.Cms.BLL.Templet();
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            string oldString = txtOldString.Text.Trim();
            string newString = txtNewString.Text.Trim();

            // Both strings must be non-empty after trimming, so text cannot be replaced with
            // nothing here.
            if (oldString != "" && newString != "")
            {
                int id = -1;
                int count = bllTemplet.Replace(id, oldString, newString);
                // Only a positive count is a success, and that count is shown in the message, so 3
                // reports three replaced paths; a count of zero or less gives the failure message.
                if (count > 0)
                {
                    ShowMessager("<b>[修改模板路径]</b>--成功共替换" + count + "个模板路径！", Type_Message.Ok);
                }
                else
                {
                    ShowMessager("<b>[修改模板路径]</b>--失败！");
                }
            }
            else
            {
                ShowMessager("<b>[修改模板路径]</b>--失败,原字符串或新字符串中不能为空！");
            }
        }
    }
}
