namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public partial class InterfaceAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HiddenField h_images;
        protected global::System.Web.UI.WebControls.HiddenField h_title;
        protected global::System.Web.UI.WebControls.HiddenField h_subtitle;
        protected global::System.Web.UI.WebControls.HiddenField h_keyword;
        protected global::System.Web.UI.WebControls.HiddenField h_description;
        protected global::System.Web.UI.WebControls.HiddenField h_channel_id;
        protected global::System.Web.UI.WebControls.HiddenField h_contents;
        protected global::System.Web.UI.WebControls.HiddenField h_jumpurl;
        protected global::System.Web.UI.WebControls.HiddenField h_info;
        protected global::System.Web.UI.WebControls.HiddenField h_author;
        protected global::System.Web.UI.WebControls.HiddenField h_url;
        protected global::System.Web.UI.WebControls.HiddenField h_tip;
        protected global::System.Web.UI.WebControls.HiddenField h_tag;
        protected global::System.Web.UI.WebControls.HiddenField h_hits;
        protected global::System.Web.UI.WebControls.HiddenField h_orders;
        protected global::System.Web.UI.WebControls.HiddenField h_commend;
        protected global::System.Web.UI.WebControls.HiddenField h_stick;
        protected global::System.Web.UI.WebControls.HiddenField h_publish;
        protected global::System.Web.UI.WebControls.HiddenField h_create_path;
        protected global::System.Web.UI.WebControls.HiddenField h_pagename;
        protected global::System.Web.UI.WebControls.HiddenField h_extname;
        protected global::System.Web.UI.WebControls.HiddenField h_extfield;
        protected global::System.Web.UI.WebControls.HiddenField h_adminpassword;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
