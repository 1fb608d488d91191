namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public partial class Edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txttitle;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.CheckBox stick;
        protected global::System.Web.UI.WebControls.CheckBox commend;
        protected global::System.Web.UI.WebControls.CheckBox publish;
        protected global::System.Web.UI.WebControls.HiddenField hidClsno;
        protected global::System.Web.UI.WebControls.DropDownList ddlMenu;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtTempletPath;
        protected global::System.Web.UI.WebControls.Literal litExtend;
        protected global::System.Web.UI.WebControls.ImageButton btnSave;
        protected global::System.Web.UI.WebControls.HiddenField hidReferrer;
    }
}
