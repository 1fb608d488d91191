/*
 * Shows the signature and avatar of the user named by the uid query value, to logged-in visitors
 * only. InitData assigns defaults first and overwrites them only when a matching user row is
 * found.
 */
namespace QuareNor.App.UCenter.Web
{
    using QuareNor.Cms.BLL;
    using QuareNor.Cms.Custom;
    using QuareNor.Cms.Page;
    using QuareNor.Cms.Utility;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Uc_Info : SitePager
    {
        protected HtmlForm form1;

        private void InitData()
        {
            this.AssignData("mark", "");
            this.AssignData("pic", "/templets/default/images/default.jpg");
            // A missing uid is treated as empty, which keeps both defaults.
            string uid = (base.Request.QueryString["uid"] == null) ? "" : base.Request.QueryString["uid"];
            if (uid != "")
            {
                // The uid text is passed on as given. When no row comes back, the defaults stay in
                // place.
                DataRow userDataRow = QuareNor.Cms.BLL.User.GetUserDataRow(uid);
                if (userDataRow != null)
                {
                    this.AssignData("mark", userDataRow[WebConfig.GetUserField("mark")].ToString());
                    string pic = userDataRow[WebConfig.GetUserField("pic")].ToString();
                    // An empty or rejected picture address falls back to the default image, so
                    // only a relative path or an http or https address reaches the template.
                    this.AssignData("pic", ((pic == "") || !IsImageUrl(pic)) ? "/templets/default/images/default.jpg" : pic);
                }
            }
        }

        /// <summary>
        /// Same check as on the avatar page: it rejects control, whitespace, quote and
        /// angle-bracket characters, then allows only relative or http/https addresses.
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
