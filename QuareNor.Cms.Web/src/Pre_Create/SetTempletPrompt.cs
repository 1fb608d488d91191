/*
 * Admin page that checks access rights, then keeps the trimmed tmp query value HTML-encoded for
 * the markup.
 */
namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public partial class SetTempletPrompt : QuareNor.Cms.Page.AdminPager
    {
        protected string tmpPath = "";
        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            // A missing tmp parameter leaves tmpPath empty.
            tmpPath = Request.QueryString["tmp"] == null ? "" : System.Web.HttpUtility.HtmlEncode(Request.QueryString["tmp"].Trim());
        }
    }
}
