/*
 * Admin start page that fills in the site name from SiteConfig and the current administrator's
 * group name, looked up from their power code, for display.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Common;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin
{
    public class Pre_Default : AdminPager
    {
        protected Literal litSysModel;

        protected string SiteName = "null";
        protected string GroupName = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // "null" marks the values as not yet loaded.
            if (SiteName == "null")
            {
                SiteName = SiteConfig.SiteName;
                GroupName = GroupAdmin.GetName(adminer.power);
            }
        }
    }
}
