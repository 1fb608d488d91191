namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public partial class SetTemplet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater rptTemplet;
        protected global::System.Web.UI.WebControls.HiddenField hidTempletRoot;
    }
}
