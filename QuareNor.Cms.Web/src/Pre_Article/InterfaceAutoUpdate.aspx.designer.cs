namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public partial class InterfaceAutoUpdate
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField h_update;
        protected global::System.Web.UI.WebControls.HiddenField h_adminpassword;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
