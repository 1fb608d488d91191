namespace QuareNor.Cms.Web.Admin.Pre_EmailTemplet
{
    public partial class Edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::FredCK.FCKeditorV2.FCKeditor fckBox;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.HiddenField hidReferrer;
    }
}
