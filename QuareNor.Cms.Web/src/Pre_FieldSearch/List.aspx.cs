/*
 * Lists the search fields of one model and deletes a field on request. The "gid" query value picks
 * the model, and "id" picks a field. When "t" is "delete", the field is removed and the browser is
 * redirected back to its model's list. Any other value just binds the repeater.
 */
using System;
using System.Collections.Generic;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_FieldSearch
{
    public partial class List : AdminPager
    {
        FieldSearch bllFieldSearch = new FieldSearch();
        int infoId = 0;
        int sysModelId = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // A missing or non-numeric value leaves the id at 0.
            int.TryParse(Request.QueryString["id"], out infoId);
            int.TryParse(Request.QueryString["gid"], out sysModelId);
            string menu = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            if (!IsPostBack)
            {
                switch (menu)
                {
                    case "delete":
                        Delete(infoId);
                        break;
                    default:
                        Repeater_admin_bind();
                        break;
                }
            }
        }

        private void Delete(int id)
        {
            CheckReadOnly();
            // The record is read before deleting so its sys_model_id is still available for the
            // redirect. A null record means it is already gone.
            Model.FieldSearchInfo info = bllFieldSearch.GetFieldSearchInfo(id);
            if (info == null)
            {
                ShowMessager("字段删除失败,该字段已经被删除！", Custom.Type_Message.Error);
                return;
            }
            if (!bllFieldSearch.Delete(id))
            {
                ShowMessager("字段删除失败,该字段已经被删除！", Custom.Type_Message.Error);
                return;
            }
            // Redirects to the model the deleted field belonged to, with GetBaseParams appended.
            base.Response.Redirect("./List.aspx?gid=" + info.sys_model_id + GetBaseParams("&"));
        }

        private void Repeater_admin_bind()
        {
            System.Data.DataTable dt = bllFieldSearch.GetList(sysModelId, "");

            Repeater_admin.DataSource = dt.DefaultView;
            Repeater_admin.DataBind();
        }
    }
}
