using System;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;

namespace QuareNor.App.UCenter.Web
{
	/// <summary>
	/// CenterPager 基页摘要说明
	/// </summary>
	public class CenterPager : SitePager
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// With login type 0, if IUser.DelAnyOnlineUser returns true, the user is told the
			// account is signed in elsewhere and redirected to the same address.
			if (QuareNor.Cms.Custom.UserConfig.UsersLoginType == 0)
			{
				if (IUser.DelAnyOnlineUser())
				{
					JScript.AlertAndRedirect("您的账号已经在其他地方登陆，您已被迫下线！", Request.RawUrl);
				}
			}
			
			InitViewData();					//初始化模板数据

			if (!IsPostBack)
			{
				if (!IsLogined())
				{
					Response.Redirect("./login.aspx");
				}

				AssignData("copyright", DataHelper.CreateCopyright(UcConfig.assShortName, UcConfig.assVersion));
			}
			else
			{
				QuareNor.Cms.Page.PageHelper.ShowError(this.Context, "操作错误 :)", "请从正确的地址提交数据！");
			}
		}
	}
}
