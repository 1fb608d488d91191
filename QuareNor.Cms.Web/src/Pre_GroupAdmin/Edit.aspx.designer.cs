namespace QuareNor.Cms.Web.Admin.Pre_GroupAdmin
{
    public partial class Edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txtName;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.RadioButtonList rblBasePower;

        protected global::System.Web.UI.WebControls.CheckBoxList cbxSysModelIdList;

        protected global::System.Web.UI.WebControls.CheckBoxList cbxFormIdList;

        protected global::System.Web.UI.WebControls.Repeater rptAdmin;

        protected global::System.Web.UI.WebControls.Button btnEdit;

        protected global::System.Web.UI.WebControls.HiddenField hidReferrer;
    }
}
