namespace QuareNor.Cms.Web.Admin.Pre_Field
{
    public partial class SetField
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtColumn;
        protected global::System.Web.UI.WebControls.DropDownList ddlColtype;
        protected global::System.Web.UI.WebControls.TextBox txtLength;
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::System.Web.UI.WebControls.TextBox txtMessage;
        protected global::System.Web.UI.WebControls.DropDownList ddlHtmltype;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategory_no_list;
        protected global::System.Web.UI.WebControls.CheckBox cbxIsbindsub;
        protected global::System.Web.UI.WebControls.TextBox txtHtmldepth;
        protected global::System.Web.UI.WebControls.TextBox txtDefaultValue;
        protected global::System.Web.UI.WebControls.TextBox txtOrder;
        protected global::System.Web.UI.WebControls.HiddenField hidAction;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
