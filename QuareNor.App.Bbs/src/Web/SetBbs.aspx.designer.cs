namespace QuareNor.App.Bbs.Web
{
    public partial class SetBbs
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtUserNames;
        protected global::System.Web.UI.WebControls.TextBox txtUser_look_grade;
        protected global::System.Web.UI.WebControls.TextBox txtUser_add_grade;
        protected global::System.Web.UI.WebControls.TextBox txtUser_upt_grade;
        protected global::System.Web.UI.WebControls.TextBox txtUser_del_grade;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
