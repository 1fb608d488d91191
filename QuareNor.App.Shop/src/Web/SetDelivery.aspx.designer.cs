namespace QuareNor.App.Shop.Web
{
    public partial class SetDelivery
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtId;
        protected global::System.Web.UI.WebControls.TextBox txtKey;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtFare;
        protected global::System.Web.UI.WebControls.RadioButtonList rblEnable;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtArrStr;
        protected global::System.Web.UI.WebControls.HiddenField hidAction;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
