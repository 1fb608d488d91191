/*
 * Logs an administrator out by removing the QuareNor_Adminer session entry, then sends every
 * visitor to the login page, whether or not anyone was signed in.
 */
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin
{
    public partial class Pre_Logout: System.Web.UI.Page 
    {
        protected void Page_Load(object sender, System.EventArgs e)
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
