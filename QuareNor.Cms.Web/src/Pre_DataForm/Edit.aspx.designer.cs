namespace QuareNor.Cms.Web.Admin.Pre_DataForm
{
    public partial class Edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txtTableName;

        protected global::System.Web.UI.WebControls.TextBox txtIdName;

        protected global::System.Web.UI.WebControls.TextBox txtTitle;

        protected global::System.Web.UI.WebControls.TextBox txtAddUrl;

        protected global::System.Web.UI.WebControls.TextBox txtUptUrl;

        protected global::System.Web.UI.WebControls.TextBox txtDelUrl;

        protected global::System.Web.UI.WebControls.TextBox txtExtNavHtml;

        protected global::System.Web.UI.WebControls.TextBox txtSearchHtml;

        protected global::System.Web.UI.WebControls.TextBox txtBackHtml;

        protected global::System.Web.UI.WebControls.TextBox txtSearchFields;

        protected global::System.Web.UI.WebControls.TextBox txtOperateFields;

        protected global::System.Web.UI.WebControls.CheckBox cbxIsLogined;

        protected global::System.Web.UI.WebControls.CheckBox cbxIsCaptcha;

        protected global::System.Web.UI.WebControls.RadioButtonList rblState;

        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected global::System.Web.UI.WebControls.HiddenField hidReferrer;
    }
}
