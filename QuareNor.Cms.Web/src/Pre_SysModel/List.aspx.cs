/*
 * Lists every system model and, on first load, handles a "t=delete" request for the model given by
 * "id" before the list is bound. Deletion is refused when the site runs on Access. A successful
 * Delete also drops the article table named for that model id, then redirects back to the plain
 * list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_SysModel
{
    /// <summary>
	/// List 的摘要说明。
	/// </summary>
	public partial class List : AdminPager
	{	
        private QuareNor.Cms.BLL.SysModel bllSysModel = new QuareNor.Cms.BLL.SysModel();
		private int infoId = 0;
        private string type = "";
		protected void Page_Load(object sender, System.EventArgs e)
		{
            CheckPower();
			if (!IsPostBack)
			{
                // Query values are read only on first load; a missing "t" becomes empty, and an
                // invalid "id" leaves infoId at 0.
                type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                int.TryParse(Request.QueryString["id"], out infoId);
				switch (type)
				{
					case "delete": DeleteModel();break;
				}
				rptAdmin_bind();
			}
		}
		

        private void DeleteModel()
        {
            CheckReadOnly();
            // CheckReadOnly runs before this test, so read-only accounts are stopped before any
            // database change.
            if (!SiteConfig.IsAccess)
            {
                if (bllSysModel.Delete(infoId))
                {
                    // The table is dropped only after the model row is deleted. The redirect to
                    // the plain List.aspx drops the "t=delete" query, so a refresh does not repeat
                    // the deletion.
                    QuareNor.Cms.Utility.TableHelper.SqlClient_DropTable(QuareNor.Cms.BLL.Article.GetTableName(infoId));
                    Response.Redirect("./List.aspx");
                }
                else
                {
                    ShowMessager("模型删除失败", Custom.Type_Message.Error);
                }
            }
            else
            {
                ShowMessager("模型删除失败，Access数据库无此项功能",Custom.Type_Message.Error);
            }
        }
        private void rptAdmin_bind()
        {
            // The repeater binds the table's default view.
            DataTable dt = bllSysModel.GetList("");
            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }
	}
}
