namespace QuareNor.Cms.Web.Admin
{
    public partial class Pre_Message
    {
        protected global::System.Web.UI.WebControls.Image image_mes;

        protected global::System.Web.UI.WebControls.Literal litVer;

        protected global::System.Web.UI.WebControls.Label Label_message;

        protected global::System.Web.UI.WebControls.HyperLink HyperLink_url;

        protected global::System.Web.UI.WebControls.Label Label_result;
    }
}
