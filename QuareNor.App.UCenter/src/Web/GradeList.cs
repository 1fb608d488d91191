/*
 * Admin page that lists user grades. After the permission check, only the first load binds the
 * rows from the business-layer UGrade's GetList to Repeater_admin; postbacks bind nothing.
 */
using System;
using System.Data;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.App.UCenter.BLL;
namespace QuareNor.App.UCenter.Web
{
	/// <summary>
	/// GradeList 的摘要说明。
	/// </summary>
	public class GradeList : AdminPager
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		private UGrade bllUGrade = new UGrade();
		protected System.Web.UI.WebControls.Repeater Repeater_admin;
	
		protected void Page_Load(object sender, EventArgs e)
		{
			base.CheckPower();
			if (!IsPostBack)
			{
				Repeater_admin_bind();
			}
		}

		#region Repeater_bind
		private void Repeater_admin_bind()
		{
			DataTable dt = bllUGrade.GetList();
			Repeater_admin.DataSource = dt.DefaultView;
			Repeater_admin.DataBind();
		}
		#endregion
	}
}
