namespace QuareNor.App.Bbs.Web
{
    public partial class SetSection
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlChannel;

        protected global::System.Web.UI.WebControls.TextBox txtTitle;

        protected global::System.Web.UI.WebControls.TextBox txtOrder;

        protected global::System.Web.UI.WebControls.TextBox txtKeywords;

        protected global::System.Web.UI.WebControls.TextBox txtDescription;

        protected global::System.Web.UI.WebControls.TextBox txtUserNames;

        protected global::System.Web.UI.WebControls.DropDownList ddlUser_look_grade;

        protected global::System.Web.UI.WebControls.DropDownList ddlUser_add_grade;

        protected global::System.Web.UI.WebControls.DropDownList ddlUser_upt_grade;

        protected global::System.Web.UI.WebControls.DropDownList ddlUser_del_grade;

        protected global::System.Web.UI.WebControls.RadioButtonList rblMsg_lock;

        protected global::System.Web.UI.WebControls.RadioButtonList rblImage_lock;

        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
