namespace QuareNor.App.Shop.Web
{
    public partial class Pre_OrderList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlOState;
        protected global::System.Web.UI.WebControls.TextBox txtOrderNo;
        protected global::System.Web.UI.WebControls.Repeater rptAdmin;
        protected global::System.Web.UI.WebControls.Literal litPager;
        protected global::System.Web.UI.WebControls.ImageButton ibtnAlldelete;
    }
}
