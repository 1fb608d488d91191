namespace QuareNor.Cms.Web.Admin.Pre_FieldSearch
{
    public partial class List
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater Repeater_admin;
    }
}
