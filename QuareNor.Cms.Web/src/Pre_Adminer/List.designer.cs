namespace QuareNor.Cms.Web.Admin.Pre_Adminer
{
    public partial class List
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList ddlMenu;
        protected System.Web.UI.WebControls.Repeater rptAdmin;
        protected System.Web.UI.WebControls.ImageButton ImageButton_all_del;
        protected System.Web.UI.WebControls.Literal litPager;
    }
}
