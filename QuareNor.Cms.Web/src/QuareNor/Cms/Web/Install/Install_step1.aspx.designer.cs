namespace QuareNor.Cms.Web.Install
{
    public partial class Install_step1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.Label labState;
        protected global::System.Web.UI.WebControls.TextBox txtSiteName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtSiteUrl;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlDbType;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.WebControls.TextBox txtServerName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.WebControls.TextBox txtDbName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.TextBox txtDbPrefix;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator18;
        protected global::System.Web.UI.WebControls.TextBox txtDbUserName;
        protected global::System.Web.UI.WebControls.TextBox txtDbUserPass;
        protected global::System.Web.UI.WebControls.Label litMsg;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
