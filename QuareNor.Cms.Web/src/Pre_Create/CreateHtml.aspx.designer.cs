namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public partial class CreateHtml
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater rptMenuList;
    }
}
