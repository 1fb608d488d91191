/*
 * Lists the URL rewrite rules from SiteUrls. For t=delete it deletes the rule whose name matches
 * the "name" query value through XmlWriter_ReurlConfig and reports success or failure with a
 * message. Page_Load binds the list after DeleteUrl returns, so the list is rebuilt in the same
 * request.
 */
using System;
using System.Web;
using System.Collections.Generic;

namespace QuareNor.Cms.Web.Admin.Pre_UrlRewrite
{
    public class List : QuareNor.Cms.Page.AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater rptAdmin;
        /// <summary>
        /// Set in Page_Load before DeleteUrl, which compares rule names against it.
        /// </summary>
        private string uName;
        protected void Page_Load(object sender, EventArgs e)
        {
            base.CheckPower();
            if (!IsPostBack)
            {
                string t = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                this.uName = Request.QueryString["name"] == null ? "" : Request.QueryString["name"].Trim();
                switch (t)
                {
                    case "delete":
                        DeleteUrl();
                        break;
                }
                rptAdmin_bind();
            }
        }

        private void rptAdmin_bind()
        {
            System.Data.DataTable dataTable = new System.Data.DataTable();
            dataTable.Columns.Add("name");
            dataTable.Columns.Add("pattern");
            dataTable.Columns.Add("page");
            dataTable.Columns.Add("querystring");
            dataTable.Columns.Add("requestargs");

            List<QuareNor.Cms.Custom.Model_URLRewrite> urlrewrite = QuareNor.Cms.Custom.Http.SiteUrls.GetSiteUrls().Urls;
            foreach (QuareNor.Cms.Custom.Model_URLRewrite u in urlrewrite)
            {
                System.Data.DataRow dataRow = dataTable.NewRow();
                dataRow["name"] = u.Name;
                dataRow["pattern"] = u.Pattern;
                dataRow["page"] = u.Page;
                dataRow["querystring"] = u.QueryString;
                // RequestArgs appears as "√" when true and "X" otherwise.
                dataRow["requestargs"] = u.RequestArgs ? "√" : "X";
                dataTable.Rows.Add(dataRow);
            }
            this.rptAdmin.DataSource = dataTable.DefaultView;
            this.rptAdmin.DataBind();
        }

        private void DeleteUrl()
        {
            base.CheckReadOnly();
            // Stays false when no rule has the name, so that case also shows the failure message.
            bool bo = false;
            List<QuareNor.Cms.Custom.Model_URLRewrite> urlrewrite = QuareNor.Cms.Custom.Http.SiteUrls.GetSiteUrls().Urls;
            foreach (QuareNor.Cms.Custom.Model_URLRewrite u in urlrewrite)
            {
                if (u.Name == this.uName)
                {

                    // DeleteUrls takes a list of names. Here the list holds just the one matched
                    // name, and the call's boolean result becomes bo.
                    List<string> urlname = new List<string>();
                    urlname.Add(u.Name);
                    bo = QuareNor.Cms.Custom.XmlWriter_ReurlConfig.DeleteUrls(urlname);
                    // RemoveInstance is called right after the write, before the bind step calls
                    // GetSiteUrls again.
                    QuareNor.Cms.Custom.Http.SiteUrls.RemoveInstance();

                    // break leaves the loop after the first match, so DeleteUrls is called at most
                    // once.
                    break;
                }
            }

            if (bo)
            {
                base.ShowMessager("删除URl成功!", QuareNor.Cms.Custom.Type_Message.Ok);
            }
            else
            {
                base.ShowMessager("删除URl失败!", QuareNor.Cms.Custom.Type_Message.Error);
            }

        }
    }
}
