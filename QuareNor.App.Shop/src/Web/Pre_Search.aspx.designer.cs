namespace QuareNor.App.Shop.Web
{
    public partial class Pre_Search
    {
        protected System.Web.UI.WebControls.Repeater rptDtList;
        protected System.Web.UI.WebControls.Repeater rptNewList;
    }
}
