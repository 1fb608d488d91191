/*
 * Lists admin groups in a repeater after a permission check. On first load, a query string of
 * t=delete with an id deletes that group first, so the list bound afterwards already leaves it
 * out.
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
using QuareNor.Cms.Page;
using QuareNor.Cms.Web.Admin;

namespace QuareNor.Cms.Web.Admin.Pre_GroupAdmin
{
    public partial class Admin : AdminPager
    {
        GroupAdmin bllGroupAdmin = new GroupAdmin();

       
        int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // Binding only on the first load means postbacks do not rebind the repeater and never
            // repeat the query-string delete.
            if (!IsPostBack)
            {
                rptAdmin_bind();
            }
        }

        void rptAdmin_bind()
        {
            string action = (Request.QueryString["t"] == null) ? "" : Request.QueryString["t"].Trim();
            // A missing id becomes "0"; a non-numeric id makes int.Parse throw.
            string id = (Request.QueryString["id"] == null) ? "0" : Request.QueryString["id"].Trim();
            if (action == "delete")
            {
                Delete(int.Parse(id));
            }
            DataTable rList = bllGroupAdmin.GetList();
            rptAdmin.DataSource = rList;
            rptAdmin.DataBind();
        }

        void Delete(int id)
        {
            CheckReadOnly();
            bllGroupAdmin.Delete(id);
        }
    }
}
