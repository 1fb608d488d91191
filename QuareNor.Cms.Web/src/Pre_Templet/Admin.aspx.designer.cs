namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
    public partial class Admin
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater rptStaticTemplets;
    }
}
