/*
 * Changes the signed-in admin's password: loading runs CheckPower, and the update click runs
 * CheckReadOnly, requires the trimmed confirmation to equal the trimmed new password, then calls
 * Adminer.ModifyPass with the current username and both passwords, showing success or an error.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Common;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
	public partial class Pre_ModifyPass : AdminPager
	{
        private Adminer curAdminer = new Adminer();
		protected void Page_Load(object sender, System.EventArgs e)
		{
            CheckPower();
		}

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // Both sides are trimmed, so "abc " and "abc" count as matching.
            if (txtRePass.Text.Trim() == txtNewPass.Text.Trim())
            {
                // Any false result is shown as a wrong old password.
                if (curAdminer.ModifyPass(adminer.username, txtOldPass.Text.Trim(), txtNewPass.Text.Trim()))
                {
                    ShowMessager("密码修改成功！", Custom.Type_Message.Ok);
                }
                else
                {
                    ShowMessager("密码修改失败，原密码错误！", Custom.Type_Message.Error);
                }
            }
            else{
                ShowMessager("密码修改失败，原密码和新密码不一致！", Custom.Type_Message.Error);
            }
        }
	}
}
