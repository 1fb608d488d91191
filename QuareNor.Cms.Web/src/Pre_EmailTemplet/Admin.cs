/*
 * Lists every email template: after the power check, the first load fetches all templates through
 * the BLL and binds them to the repeater, while postbacks skip the rebinding and leave the rows to
 * view state.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin.Pre_EmailTemplet
{
    public partial class Admin : QuareNor.Cms.Page.AdminPager
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                if (!IsPostBack)
                {
                    Repeater_admin_bind();
                }
            }
        }
        private void Repeater_admin_bind()
        {
            BLL.EmailTemplet bllTmp = new BLL.EmailTemplet();
            DataTable dt = bllTmp.GetList();
            // Bound through DefaultView, so the repeater enumerates DataRowView items.
            this.Repeater_admin.DataSource = dt.DefaultView;
            this.Repeater_admin.DataBind();
        }
    }
}
