/*
 * Admin page for adding, editing or deleting one user grade. The t query value chooses the action
 * and the id value names the row. On first load it sets the button caption or deletes at once,
 * fills the text boxes for a nonzero id, and stores the action in a hidden field. The later button
 * click reads the action from that hidden field, not from the URL. Each successful change
 * redirects to GradeList.aspx with the base parameters.
 */
using System;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.App.UCenter.BLL;
using QuareNor.App.UCenter.Model;
namespace QuareNor.App.UCenter.Web
{
	/// <summary>
	/// SetGrade 的摘要说明。
	/// </summary>
	public class SetGrade : AdminPager
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		private UGrade bllUGrade = new UGrade();
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtGrade;
		protected System.Web.UI.WebControls.HiddenField hidAction;
		protected System.Web.UI.WebControls.Button btnUpdate;
		/// <summary>
		/// The id from the query string is kept as text, and "0" means no existing row.
		/// </summary>
		private string sid = "0";

		protected void Page_Load(object sender, EventArgs e)
		{
			base.CheckPower();
			//参数
			string action = Request.QueryString["t"] == null?"":Request.QueryString["t"].Trim();
			sid = Request.QueryString["id"] == null?"0":Request.QueryString["id"].Trim();

			if (!IsPostBack)
			{
				switch(action)
				{
					case "add":
						this.btnUpdate.Text = " 添加 ";
						break;
					case "edit":
						this.btnUpdate.Text = " 修改 ";
						break;
					case "delete":
						Delete();
						break;
					default:
						ShowMessager("设置等级失败，请从正确路径入口！",Type_Message.Unknown);
						break;
				}

				// InitData runs for every action, even after an unknown action or a failed delete.
				InitData();
				hidAction.Value = action;
			}
		}

		/// <summary>
		/// 初始化数据列表
		/// </summary>
		private void InitData()
		{
			if (sid!="" && sid!="0")	//编辑，绑定数据
			{
				UGradeInfo ms = bllUGrade.GetUGradeInfo(int.Parse(sid));
				if (ms!=null)
				{
					this.txtName.Text = ms.grade_name;
					this.txtGrade.Text = ms.grade.ToString();
				}
			}
		}

		#region Delete
		private void Delete()
		{
			base.CheckReadOnly();
			if(bllUGrade.Delete(int.Parse(sid)))
			{
				Response.Redirect ("./GradeList.aspx"+this.GetBaseParams("?"));
			}
			else
			{
				ShowMessager("等级失败,该等级已经被删除！",Type_Message.Unknown);
			}
		}
		#endregion
		
		protected void btnUpdate_Click(object sender, EventArgs e)
		{
			base.CheckReadOnly();
			// With no id a new empty model is used. With an id, the stored row is loaded, so
			// Update receives its id.
			UGradeInfo ms = (sid!="" && sid!="0")?bllUGrade.GetUGradeInfo(int.Parse(sid)):new UGradeInfo();
			ms.grade_name = txtName.Text.Trim();
			// txtGrade must hold an integer, or int.Parse throws before any save.
			ms.grade = int.Parse(txtGrade.Text.Trim());

			#region 保存 添加	修改
			if (hidAction.Value=="add")		//添加
			{
				if (bllUGrade.Add(ms))
				{
					Response.Redirect ("./GradeList.aspx"+this.GetBaseParams("?"));
				}
				else
				{
					ShowMessager("添加等级失败！",Type_Message.Unknown);			
				}
			}
			else if (hidAction.Value=="edit")	//修改
			{
				if(bllUGrade.Update(ms))
				{
					Response.Redirect ("./GradeList.aspx"+this.GetBaseParams("?"));
				}
				else
				{
					ShowMessager("修改等级失败！",Type_Message.Unknown);
				}
			}
			else
			{
				ShowMessager("修改等级失败，未知操作！",Type_Message.Unknown);			
			}							
			#endregion
		}

	}
}
