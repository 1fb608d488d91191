/*
 * After the power check, maps the "url" query string value to a physical path on the server. It
 * writes "ok" when a file exists there and "no" otherwise, so a caller can test for a file's
 * existence.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public class VerifyFileAjax : AdminPager
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            string sUrl = Request.QueryString["url"] == null ? "" : Request.QueryString["url"];
            if (File.Exists(Server.MapPath(sUrl)))
            {
                Response.Write("ok");
            }
            else
            {
                Response.Write("no");
            }
        }
    }
}
