namespace QuareNor.Cms.Web
{
    public partial class _Comment
    {
        protected global::System.Web.UI.WebControls.Repeater rptList;
    }
}
