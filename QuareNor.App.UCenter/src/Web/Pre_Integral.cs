/*
 * Admin page that pages through messages of type 1 (Type_UMessage.Integral) from every user,
 * joined with user details, 15 rows to a page. If UcConfig reports the plugin as not installed, it
 * shows a notice instead.
 */
using System;
using System.Data;
using QuareNor.Common;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.App.UCenter.BLL;
namespace QuareNor.App.UCenter.Web
{
	/// <summary>
	/// Pre_Integral
	/// </summary>
	public class Pre_Integral : AdminPager
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.Repeater Repeater_admin;
		protected System.Web.UI.WebControls.Literal litPager;
		int pageSize = 15;

		protected void Page_Load(object sender, EventArgs e)
		{
			base.CheckPower();

			if (!IsPostBack)
			{
				if (UcConfig.assSetuped)
					Repeater_admin_bind();
				else
					ShowMessager("您未安装支付插件，请先安装后再使用！", Type_Message.Unknown);
			}
		}

		#region Repeater
		private void Repeater_admin_bind()
		{
			// A missing page parameter becomes 1, the first page. A
			// non-numeric value makes int.Parse throw.
			string page = Request.QueryString["page"] == null ? "1" : Request.QueryString["page"].Trim();
			int currPage = int.Parse(page);

			int totalCount = 0;
			// The 1-based page number is passed as currPage-1, so ?page=3 passes 2, while
			// Pagination gets the unshifted 3. A userId of -1 drops the user filter.
			DataTable dt = new UMessage().GetJoinList(pageSize, currPage-1, -1, 1, out totalCount);
			// The link pattern takes each page number as {0}.
			litPager.Text = Pager.Pagination(totalCount, pageSize, currPage, @"?page={0}"+"", "", true, true);
			Repeater_admin.DataSource = dt.DefaultView;
			Repeater_admin.DataBind();
		}
		#endregion
	}
}
