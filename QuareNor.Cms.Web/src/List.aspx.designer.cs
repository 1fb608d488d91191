namespace QuareNor.Cms.Web.Admin
{
    public partial class List
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlMenu;
        protected global::System.Web.UI.WebControls.Repeater rptAdmin;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton_all_del;
        protected global::System.Web.UI.WebControls.Literal litPager;
    }
}
