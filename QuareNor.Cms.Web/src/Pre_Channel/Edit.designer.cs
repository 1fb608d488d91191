namespace QuareNor.Cms.Web.Admin.Pre_Channel
{
    public partial class Edit
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList ddlMenu;
        protected System.Web.UI.WebControls.TextBox txtNo;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected System.Web.UI.WebControls.TextBox txtOrder;
        protected System.Web.UI.WebControls.TextBox txtTag;
        protected System.Web.UI.WebControls.TextBox txtUrl;
        protected System.Web.UI.WebControls.DropDownList ddlSysModel;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.CheckBox cbxCreateStatic;
        protected System.Web.UI.WebControls.CheckBox cbxIsZiphtml;
        protected System.Web.UI.WebControls.CheckBox cbxIsSingle;
        protected System.Web.UI.WebControls.CheckBox cbxIsFrontShow;
        protected System.Web.UI.WebControls.Literal litExtend;
        protected System.Web.UI.WebControls.Button btnEdit;
        protected System.Web.UI.WebControls.HiddenField hidReferrer;
    }
}
