namespace QuareNor.Cms.Web.Admin.Pre_SmsTemplet
{
    public partial class List
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater Repeater_admin;
    }
}
