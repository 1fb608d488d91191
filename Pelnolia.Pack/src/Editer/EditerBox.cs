/*
 * Renders a WebForms panel as a hidden form field plus an iframe that loads an editor page from
 * RootPath, and reads the edited markup back on postback. The iframe's onblur handler copies its
 * HTML into the hidden field named "h" plus the control ID, and GetText reads that same form key,
 * so the names in RenderContents and GetText must stay in step. RootPath, ClientUploadFunction and
 * the fallback Text live in ViewState, while a posted field value always takes precedence in the
 * Text getter.
 */
namespace Pelnolia.Pack.Editer
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    [DefaultProperty("RootPath"), ToolboxData("<{0}:EditerBox runat=server></{0}:EditerBox>"), DefaultEvent("UploadChanged"), AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal)]
    public class EditerBox : Panel, INamingContainer
    {
        /// <summary>
        /// Chooses which markup branch RenderContents builds; defaults to Msn.
        /// </summary>
        public EditType EType = EditType.Msn;

        [Category("Appearance"), Bindable(true), DefaultValue(""), Localizable(true)]
        public string ClientUploadFunction
        {
            get
            {
                // Unset keys read back as an empty string, so callers never see null;
                // RenderContents trims the value and pastes it into the iframe query string as
                // funstr.
                return ((this.ViewState["ObvalorEditerClientUploadFunction"] != null) ? ((string) this.ViewState["ObvalorEditerClientUploadFunction"]) : string.Empty);
            }
            set
            {
                this.ViewState["ObvalorEditerClientUploadFunction"] = value;
            }
        }

        /// <summary>
        /// Returns null when no field named "h" plus ID was posted, such as on a first request, and
        /// Text uses that null to fall back to ViewState.
        /// </summary>
        private string GetText()
        {
            return (Convert.ToString(HttpContext.Current.Request.Form["h" + this.ID]));
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            string html = "";
            // Normalises the root to end in one slash: " /editor " becomes "/editor/", and
            // "/editor/" is kept; the Msn branch then appends its own folder, giving
            // "/editor/msn/".
            string path = this.RootPath.Trim().EndsWith("/") ? this.RootPath.Trim() : (this.RootPath.Trim() + "/");
            string uploadFunction = this.ClientUploadFunction.Trim();
            string error = "";
            // An empty or whitespace-only root writes only the error text in place of the editor.
            if (this.RootPath.Trim() == "")
            {
                error = error + "<br><pre>      组件根目录未设置！</pre>";
            }
            if (error != "")
            {
                output.Write(error);
            }
            else
            {
                switch (this.EType)
                {
                    case EditType.Msn:
                        path = path + "msn/";
                        // The hidden input's name must match the key GetText reads; $Content$ is a
                        // placeholder filled below with the encoded Text.
                        html = ((("<input id=\"h" + this.ID) + "\" name=\"h" + this.ID) + "\" type=\"hidden\" value=\"$Content$\" />");
                        // The iframe receives the hidden field's id and the upload function name
                        // in its query string, and on blur copies getHTML(true) from the frame
                        // into the hidden field so the edited markup is posted with the form.
                        html = ((((((html + "<iframe style=\"border: none\" id=\"i" + this.ID) + "\" name=\"i" + this.ID) + "\" src=\"$Path$e.htm?id=h" + this.ID) + "&funstr=$ClientUploadFunction$\" width=\"" + this.Width.ToString()) + "\" height=\"" + this.Height.ToString()) + "\" onblur=\"document.getElementById('h" + this.ID) + "').value=document.frames.i" + this.ID + ".getHTML(true);\"></iframe>";
                        break;

                    case EditType.Qq:
                        break;
                }
                // Text is HTML-encoded because it lands inside a value attribute; since Text
                // prefers the posted field, a postback re-renders what the user last submitted.
                html = html.Replace("$Content$", HttpUtility.HtmlEncode(this.Text.Trim()));
                html = html.Replace("$Path$", path);
                html = html.Replace("$ClientUploadFunction$", uploadFunction);
                output.Write(html);
            }
        }

        [Category("Appearance"), Localizable(true), Bindable(true), DefaultValue("")]
        public string RootPath
        {
            get
            {
                return ((this.ViewState["ObvalorEditerRootPath"] != null) ? ((string) this.ViewState["ObvalorEditerRootPath"]) : string.Empty);
            }
            set
            {
                this.ViewState["ObvalorEditerRootPath"] = value;
            }
        }

        [Localizable(true), Category("Appearance"), Bindable(true), DefaultValue("")]
        public string Text
        {
            get
            {
                // A posted value wins over ViewState, so after a postback that carries the field,
                // assigning Text changes ViewState but not what this getter returns.
                string textString = this.GetText();
                textString = textString == null ? (string) this.ViewState["ObvalorEditerText"] : textString;
                return ((textString != null) ? textString : string.Empty);
            }
            set
            {
                this.ViewState["ObvalorEditerText"] = value;
            }
        }
    }
}
