/*
 * Lets a signed-in user set an avatar image address. The stored picture field is loaded into the
 * text box and the template, and a submit saves a new value only if it passes IsImageUrl. Both the
 * first load and the submit go through InitData, so after a save the page shows the value read
 * back from storage.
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

    public class Uc_Avatar : SitePager
    {
        protected System.Web.UI.WebControls.Button ibtnSubmit;
        protected HtmlForm form1;
        protected TextBox txtFilePath;

        protected void ibtnSubmit_Click(object sender, EventArgs e)
        {
            UserInfo model = new UserInfo();
            string msgTitle = this.txtFilePath.Text.Trim();
            bool updated = false;
            // Empty or rejected input skips the update, so updated stays false and no success
            // message is shown.
            if ((msgTitle != "") && IsImageUrl(msgTitle))
            {
                model.AddField(WebConfig.GetUserField("pic"), msgTitle);
                string objectString = QuareNor.Cms.BLL.User.GetObjectString(base.GetUserName(), WebConfig.GetUserField("id"));
                // The user's id is looked up by login name, and the update runs only when that
                // lookup returns numeric text.
                updated = Utils.IsNumeric(objectString) ? QuareNor.Cms.BLL.User.Update(int.Parse(objectString), model) : false;
            }
            // InitData clears msg, so the success message has to be assigned after this call.
            this.InitData();
            if (updated)
            {
                this.AssignData("msg", "设置头像成功！");
            }
        }

        private void InitData()
        {
            string objectString = QuareNor.Cms.BLL.User.GetObjectString(base.GetUserName(), WebConfig.GetUserField("pic"));
            this.txtFilePath.Text = objectString;
            this.AssignData("pic", ((objectString == "") || !IsImageUrl(objectString)) ? "/templets/default/images/default.jpg" : objectString);
            this.AssignData("msg", "");
        }

        /// <summary>
        /// Characters are checked first: any control, whitespace, quote or angle-bracket character
        /// rejects the address. After that, relative paths and absolute http or https addresses
        /// pass. For example, "/up/a.jpg" passes, while "javascript:x" fails the scheme test.
        /// </summary>
        private static bool IsImageUrl(string url)
        {
            foreach (char c in url)
            {
                if (char.IsControl(c) || char.IsWhiteSpace(c) || (c == '"') || (c == '\'') || (c == '<') || (c == '>'))
                {
                    return false;
                }
            }
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
            {
                return false;
            }
            return !uri.IsAbsoluteUri || (uri.Scheme == Uri.UriSchemeHttp) || (uri.Scheme == Uri.UriSchemeHttps);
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
