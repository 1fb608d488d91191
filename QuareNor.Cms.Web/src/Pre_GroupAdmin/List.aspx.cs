/*
 * Lists all admin groups in a repeater. On first load, a t=delete query value removes one group by
 * its id, after the permission and read-only checks.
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
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_GroupAdmin
{
    public class List : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        BLL.GroupAdmin bllGroupAdmin = new BLL.GroupAdmin();

        private int pageSize = 15; //每页显示数
        protected System.Web.UI.WebControls.Repeater rptAdmin;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                rptAdmin_bind();
            }
        }

        /// <summary>
        /// 绑定管理员级别
        /// </summary>
        private void rptAdmin_bind()
        {

            // The delete runs before GetList, so the list shown already leaves out the removed
            // group. A missing id becomes 0, and a non-numeric one makes int.Parse throw.
            string strAction = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            string strId = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();

            if (strAction == "delete")
            {
                Delete(int.Parse(strId));
            }
            DataTable dt = bllGroupAdmin.GetList();

            rptAdmin.DataSource = dt;
            rptAdmin.DataBind();
        }

        /// <summary>
        /// 删除管理级别
        /// </summary>
        private void Delete(int id)
        {
            // Read-only sessions stop here, before anything is deleted.
            CheckReadOnly();
            bllGroupAdmin.Delete(id);
        }
    }
}
