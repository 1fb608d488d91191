/*
 * Admin page for the user settings. The first request fills the controls from UserConfig through
 * InitConfigs, and later postbacks keep what the administrator typed. The update button writes
 * every value back as path–value pairs through XmlWriter_UserConfig.Update and reports success or
 * failure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Common;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
	public class SetUsers : AdminPager
	{
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected RadioButtonList rblLoginType;
        protected TextBox txtUserstablename;
        protected DropDownList ddlUsersencryptway;
        protected TextBox txtUsersencryptinterface;
        protected RadioButtonList rblRegister;
        protected TextBox txtEmailId;
        protected TextBox txtFakeCount;
        protected TextBox txtUserslockeds;
        protected Button btnOnlineUpdate;

		protected void Page_Load(object sender, EventArgs e)
		{
            CheckPower();
			// InitConfigs runs only on the first request. Calling it on a postback would add the
			// dropdown items a second time and overwrite the values the administrator edited.
			if(!IsPostBack)
			{
                this.InitConfigs();
			}
		}

        public void InitConfigs()
        {
            // 常规设置
            ddlUsersencryptway.Items.Add(new ListItem("标准MD5加密", "0"));
            ddlUsersencryptway.Items.Add(new ListItem("自定义加密", "1"));
            ddlUsersencryptway.Items.Add(new ListItem("其他方式加密", "2"));
            ddlUsersencryptway.SelectedValue = UserConfig.UsersEncryptWay;
            txtUsersencryptinterface.Text = UserConfig.UsersEncryptInterface;
            txtUserstablename.Text = UserConfig.UsersTableName;
            txtUserslockeds.Text = UserConfig.UsersLockeds;
            txtFakeCount.Text = UserConfig.UsersFakeCount;
            rblRegister.SelectedValue = UserConfig.UsersRegister.ToString();
            rblLoginType.SelectedValue = UserConfig.UsersLoginType.ToString();
            txtEmailId.Text = UserConfig.UsersVerifyEmailId.ToString(); 
        }

        protected void btnOnlineUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            System.Collections.Generic.List<NameValue> nvl = new System.Collections.Generic.List<NameValue>();
            // Each key is an element path under /users, one per setting, and all eight pairs are
            // sent together in one Update call.
            nvl.Add(new NameValue("/users/tablename", txtUserstablename.Text.Trim()));
            nvl.Add(new NameValue("/users/encryptway", ddlUsersencryptway.SelectedValue.Trim()));
            nvl.Add(new NameValue("/users/encryptinterface", txtUsersencryptinterface.Text.Trim()));
            nvl.Add(new NameValue("/users/lockeds", txtUserslockeds.Text.Trim()));
            nvl.Add(new NameValue("/users/fakecount", txtFakeCount.Text.Trim()));
            nvl.Add(new NameValue("/users/register", rblRegister.SelectedValue));
            // int.Parse normalises the e-mail id, so " 007 " is stored as "7". Text that is not an
            // integer throws a FormatException before anything is written.
            nvl.Add(new NameValue("/users/verifyemailid", int.Parse(txtEmailId.Text.Trim()).ToString()));
            nvl.Add(new NameValue("/users/logintype", rblLoginType.SelectedValue));

            if (XmlWriter_UserConfig.Update(nvl))
            {
                ShowMessager("用户配置修改成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("用户配置修改失败!", Type_Message.Error);
            }
        }
	}
}
