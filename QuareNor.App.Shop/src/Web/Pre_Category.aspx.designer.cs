namespace QuareNor.App.Shop.Web
{
    public partial class Pre_Category
    {
        protected global::System.Web.UI.WebControls.Repeater rptDtList;
        protected global::System.Web.UI.WebControls.Repeater rptNewList;
    }
}
