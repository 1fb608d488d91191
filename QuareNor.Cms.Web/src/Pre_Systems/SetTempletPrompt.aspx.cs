/*
 * After the permission check, stores the trimmed "tmp" query value in the protected tmpPath so the
 * page can read it; an absent parameter gives an empty string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Web.Admin;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public partial class SetTempletPrompt : AdminPager
    {
        protected string tmpPath = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            tmpPath = (Request.QueryString["tmp"] == null) ? "" : Request.QueryString["tmp"].Trim();
        }
}
}
