using System;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;

namespace QuareNor.App.UCenter.Web
{
	/// <summary>
	/// BasePager 基页摘要说明
	/// </summary>
	public class BasePager : SitePager
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
			InitViewData();					//初始化模板数据

			if (!IsPostBack)
			{
				// This base is for pages shown to visitors who are not logged in, so members who
				// are already logged in are sent to the centre index.
				if (IsLogined())
				{
					Response.Redirect("./index.aspx");
				}

				AssignData("copyright", DataHelper.CreateCopyright(UcConfig.assShortName, UcConfig.assVersion));
			}
			else
			{
				// Pages built on this base accept no postback. Any form post gets an error page.
				QuareNor.Cms.Page.PageHelper.ShowError(this.Context, "操作错误 :)", "请从正确的地址提交数据！");
			}
		}
	}
}
