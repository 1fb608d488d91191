/*
 * Result page that shows a message, a result icon and a link, all taken from the z, message and
 * url request values. Nothing is filled in unless all three values are present. The message and
 * the link text are HTML-encoded, and the link target is blanked unless IsWebUrl accepts it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin
{
    /// <summary>
    /// 提升消息
    /// </summary>
    public partial class Pre_Message : AdminPager
    {
        protected string host = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["z"] != null && Request["message"] != null && Request["url"] != null)
            {
                string _z = Request["z"].Trim();
                Label_message.Text = HttpUtility.HtmlEncode(Request["message"]);
                // The image name is built from z first. The default branch replaces it, so only
                // yes and no keep their own icons.
                image_mes.ImageUrl = "images/" + _z.Trim() + ".png";
                switch (_z)
                {
                    case "yes": Label_result.Text = "操作成功！"; break;
                    case "no": Label_result.Text = "系统异常！"; break;
                    default: image_mes.ImageUrl = "images/what.png"; Label_result.Text = "未知操作！"; break;
                }

                // Each %_% in the url value is turned back into &, so a target with several query
                // parameters can travel inside one request value.
                host = Request["url"].Replace("%_%", "&");
                if (!IsWebUrl(host))
                {
                    host = "";
                }
                HyperLink_url.Text = HttpUtility.HtmlEncode(host);
                HyperLink_url.NavigateUrl = host;
                HyperLink_url.Attributes.Add("tipload", "true");
                litVer.Text = "v4.6";
            }
        }

        /// <summary>
        /// Absolute addresses pass only with the http or https scheme, so a mailto: address fails.
        /// Any other string passes when it has no colon, or when its first colon comes after a '/',
        /// '?' or '#'. For example, "List.aspx?t=1:2" passes because the colon is at 13 and the '?'
        /// at 9.
        /// </summary>
        private static bool IsWebUrl(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
            }
            int colon = url.IndexOf(':');
            int end = url.IndexOfAny(new char[] { '/', '?', '#' });
            return colon < 0 || (end >= 0 && colon > end);
        }
    }
}
