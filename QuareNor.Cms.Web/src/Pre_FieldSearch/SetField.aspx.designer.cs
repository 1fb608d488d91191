namespace QuareNor.Cms.Web.Admin.Pre_FieldSearch
{
    public partial class SetField
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txtName;

        protected global::System.Web.UI.WebControls.TextBox txtTitle;

        protected global::System.Web.UI.WebControls.DropDownList ddlColtype;

        protected global::System.Web.UI.WebControls.DropDownList ddlSymtype;

        protected global::System.Web.UI.WebControls.TextBox txtDefaultValue;

        protected global::System.Web.UI.WebControls.HiddenField hidAction;

        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
