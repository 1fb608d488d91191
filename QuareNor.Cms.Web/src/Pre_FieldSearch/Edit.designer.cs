namespace QuareNor.Cms.Web.Admin.Pre_FieldSearch
{
    public partial class Edit
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.TextBox txtTitle;
        protected System.Web.UI.WebControls.DropDownList ddlColtype;
        protected System.Web.UI.WebControls.DropDownList ddlSymtype;
        protected System.Web.UI.WebControls.TextBox txtDefaultValue;
        protected System.Web.UI.WebControls.Button btnUpdate;
        protected System.Web.UI.WebControls.HiddenField hidReferrer;
    }
}
