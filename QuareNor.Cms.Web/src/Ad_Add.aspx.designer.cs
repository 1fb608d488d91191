namespace QuareNor.Cms.Web.Admin
{
    public partial class Ad_Add
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.DropDownList ddlMenu;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAdType;
        protected global::System.Web.UI.WebControls.TextBox txtFilepath;
        protected global::System.Web.UI.WebControls.TextBox txtTargetUrl;
        protected global::System.Web.UI.WebControls.TextBox txtStarttime;
        protected global::System.Web.UI.WebControls.TextBox txtEndtime;
        protected global::System.Web.UI.WebControls.TextBox txtTargetid;
        protected global::System.Web.UI.WebControls.TextBox txtWidth;
        protected global::System.Web.UI.WebControls.TextBox txtHeight;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtCodestr;
        protected global::System.Web.UI.WebControls.TextBox txtOrder;
        protected global::System.Web.UI.WebControls.CheckBox cbxDisabled;
        protected global::System.Web.UI.WebControls.Button btnAdd;
    }
}
