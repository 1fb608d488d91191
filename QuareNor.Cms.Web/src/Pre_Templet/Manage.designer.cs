namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
    public partial class Manage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater rptStaticTemplets;
    }
}
