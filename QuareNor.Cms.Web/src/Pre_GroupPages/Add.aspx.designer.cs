namespace QuareNor.Cms.Web.Admin.Pre_GroupPages
{
    public partial class Add
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtAdminPath;
        protected global::System.Web.UI.WebControls.TextBox txtPagePath;
        protected global::System.Web.UI.WebControls.HiddenField hidReferrer;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtGroupName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtPageName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.HiddenField hidPageCode;
        protected global::System.Web.UI.WebControls.Button btnEdit;
    }
}
