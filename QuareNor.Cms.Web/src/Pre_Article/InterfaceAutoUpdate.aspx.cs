/*
 * Answers a posted form with plain-text status strings that begin with "autoupdate-". The site's
 * pages are rebuilt only when the hidden key equals the configured interface key and the hidden
 * update flag reads "true".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Web.Admin;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public partial class InterfaceAutoUpdate : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (h_adminpassword.Value.Trim() != WebConfig.AdminInterfaceKey)
                {
                    Response.Write("autoupdate-error-adminpassword 错误！");
                }
                else
                {
                    // The flag is trimmed and lowercased, so " True " passes; any other value gets
                    // the same text as a wrong key.
                    if (h_update.Value.Trim().ToLower() == "true")
                    {
                        Response.Write("autoupdate-ok");
                        // The ok text is flushed before the rebuild starts, so if UpdatePages
                        // throws, the catch's error text follows it in the same response.
                        Response.Flush();

                        PageBuilder.UpdatePages();
                    }
                    else
                    {
                        Response.Write("autoupdate-error-adminpassword 错误！");
                    }
                }
            }
            catch (Exception ex)
            {
                Response.Write("autoupdate-error-errorstring:" + ex.Message);
                return;
            }
        }
}
}
