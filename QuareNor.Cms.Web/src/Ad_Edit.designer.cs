namespace QuareNor.Cms.Web.Admin
{
    public partial class Ad_Edit
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtDescription;
        protected System.Web.UI.WebControls.DropDownList ddlMenu;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RadioButtonList rblAdType;
        protected System.Web.UI.WebControls.TextBox txtFilepath;
        protected System.Web.UI.WebControls.TextBox txtTargetUrl;
        protected System.Web.UI.WebControls.TextBox txtStarttime;
        protected System.Web.UI.WebControls.TextBox txtEndtime;
        protected System.Web.UI.WebControls.TextBox txtTargetid;
        protected System.Web.UI.WebControls.TextBox txtWidth;
        protected System.Web.UI.WebControls.TextBox txtHeight;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox txtCodestr;
        protected System.Web.UI.WebControls.TextBox txtOrder;
        protected System.Web.UI.WebControls.CheckBox cbxDisabled;
        protected System.Web.UI.WebControls.HiddenField hidReferrer;
        protected System.Web.UI.WebControls.Button btnModify;
    }
}
