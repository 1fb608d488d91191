/*
 * Endpoint that regenerates the site's pages on request when the posted key equals
 * SiteConfig.AdminInterfaceKey and the update flag is "true". It derives from Page rather than
 * AdminPager and makes no CheckPower call, so the key comparison decides access. Every reply is
 * plain text starting with autoupdate-.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Interface
{
    public class AutoUpdate : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HiddenField h_update;
        protected HiddenField h_adminpassword;
        protected Button btnSubmit;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (h_adminpassword.Value.Trim() == SiteConfig.AdminInterfaceKey)
                {
                    if (h_update.Value.Trim().ToLower() == "true")
                    {
                        Response.Write("autoupdate-ok");
                        // Flushing sends autoupdate-ok before UpdatePages runs, so the caller sees
                        // success first; an exception from the rebuild then appends an error text
                        // after it.
                        Response.Flush();
                        PageBuilder.UpdatePages();
                    }
                    else
                    {
                        // Any flag other than "true" gets the same reply as a wrong key.
                        Response.Write("autoupdate-error-adminpassword 错误！");
                    }
                }
                else
                {
                    Response.Write("autoupdate-error-adminpassword 错误！");
                }
            }
            catch (Exception err)
            {
                // Failures are reported as the exception message without the stack trace.
                Response.Write("autoupdate-error-errorstring:" + err.Message);
            }
        }
    }
}
