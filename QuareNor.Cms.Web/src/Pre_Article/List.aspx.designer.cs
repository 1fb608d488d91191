namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public partial class List
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlMenu;
        protected global::System.Web.UI.WebControls.HiddenField hidExtField;
        protected global::System.Web.UI.WebControls.Repeater rptAdmin;
        protected global::System.Web.UI.WebControls.ImageButton ibtnAlldelete;
        protected global::System.Web.UI.WebControls.ImageButton ibtnStick;
        protected global::System.Web.UI.WebControls.ImageButton ibtnCommend;
        protected global::System.Web.UI.WebControls.ImageButton ibtnPublish;
        protected global::System.Web.UI.WebControls.Literal litPager;
    }
}
