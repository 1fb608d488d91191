/*
 * Logs the administrator out by removing the QuareNor_Adminer session entry when it is present,
 * then sends the browser to Login.aspx in both branches, so a request without that entry ends in
 * the same redirect.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Pack;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin
{
    public partial class Pre_LogOut : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["QuareNor_Adminer"] != null)
            {
                Session.Remove("QuareNor_Adminer");
                Response.Redirect("./Login.aspx");
            }
            else
            {
                Response.Redirect("./Login.aspx");
            }
        }
    }
}
