namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public partial class EditSqls
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtSqlKey;
        protected global::System.Web.UI.WebControls.TextBox txtSqlValue;
        protected global::System.Web.UI.WebControls.HiddenField hidAction;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
