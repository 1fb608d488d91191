namespace QuareNor.Cms.Web.Admin.Pre_User
{
    public partial class Admin
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtUsername;
        protected global::System.Web.UI.WebControls.Literal litDataString;
        protected global::System.Web.UI.WebControls.Literal litPager;
        protected global::System.Web.UI.WebControls.HiddenField hidColspan;
    }
}
