/*
 * After the permission check, switches the admin's current system model to the id in the query
 * string and replies "ok-" plus the model's name. A non-numeric id, or one not found in the model
 * dictionary, gets an empty response, and SetSysModelId is not called.
 */
using System;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Web.Admin;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_SysModel
{
    public partial class SetCurrentAjax : AdminPager
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            string modelid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"];
            if (Utils.IsNumeric(modelid))
            {
                int iModelid = int.Parse(modelid);
                SysModelInfo m = SysModel.GetSysModelInfoFromDictionary(iModelid);
                if (m != null)
                {
                    SetSysModelId(iModelid);
                    Response.Write("ok-" + m.name);
                }
            }
        }
}
}
