/*
 * Lets a signed-in user view and change a signature text kept in the user's mark field. On the
 * first request, Page_Load fills the box or redirects visitors who are not logged in. A submit
 * saves the trimmed text and then reloads it through InitData.
 */
namespace QuareNor.App.UCenter.Web
{
    using QuareNor.Cms.BLL;
    using QuareNor.Cms.Custom;
    using QuareNor.Cms.Model;
    using QuareNor.Cms.Page;
    using QuareNor.Cms.Utility;
    using QuareNor.Common;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Uc_Index : SitePager
    {
        protected System.Web.UI.WebControls.Button ibtnSubmit;
        protected HtmlForm form1;
        protected TextBox txtMark;

        protected void ibtnSubmit_Click(object sender, EventArgs e)
        {
            UserInfo model = new UserInfo();
            string msgTitle = this.txtMark.Text.Trim();
            bool updated = false;
            if (msgTitle != "")
            {
                // Angle brackets are turned into square brackets before saving, so "<b>hi</b>" is
                // stored as "[b]hi[/b]".
                msgTitle = msgTitle.Replace("<", "[").Replace(">", "]");
                model.AddField(WebConfig.GetUserField("mark"), msgTitle);
                string objectString = QuareNor.Cms.BLL.User.GetObjectString(base.GetUserName(), WebConfig.GetUserField("id"));
                updated = Utils.IsNumeric(objectString) ? QuareNor.Cms.BLL.User.Update(int.Parse(objectString), model) : false;
            }
            // The reload shows the stored value and also clears msg, which is why the success text
            // is set afterwards.
            this.InitData();
            if (updated)
            {
                this.AssignData("msg", "设置签名成功！");
            }
        }

        private void InitData()
        {
            string objectString = QuareNor.Cms.BLL.User.GetObjectString(base.GetUserName(), WebConfig.GetUserField("mark"));
            this.txtMark.Text = objectString;
            this.AssignData("msg", "");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                if (base.IsLogined())
                {
                    this.InitData();
                }
                else
                {
                    base.Response.Redirect("./login.aspx");
                }
            }
            this.AssignData("copyright", DataHelper.CreateCopyright("UCenter", "3.6"));
        }
    }
}
