/*
 * Lists the URL rewrite rules held by SiteUrls and deletes one by name when the query has
 * t=delete. The delete removes the matching rewrite node from reurl.config under
 * IConfig.ConfigPath and the matching entry from the loaded rule list, then redirects to
 * Admin.aspx. rptAdmin_bind therefore runs in this request only when no delete was asked for.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Safe;
using QuareNor.Common;
using System.Collections.Generic;
using QuareNor.Cms.Custom.Http;
using System.Xml;

namespace QuareNor.Cms.Web.Admin.Pre_UrlRewrite
{
    public partial class Admin : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// Rule name taken from the "name" query value, set on first load before DeleteUrl reads
        /// it.
        /// </summary>
        private string uName = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                string actions = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                this.uName = Request.QueryString["name"] == null ? "" : Request.QueryString["name"].Trim();
                switch (actions)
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
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("pattern");
            dt.Columns.Add("page");
            dt.Columns.Add("querystring");
            dt.Columns.Add("requestargs");

            List<QuareNor.Cms.Custom.Model_URLRewrite> urlList = SiteUrls.GetSiteUrls().Urls;
            foreach (QuareNor.Cms.Custom.Model_URLRewrite urlItem in urlList)
            {
                DataRow dr = dt.NewRow();
                dr["name"] = urlItem.Name;
                dr["pattern"] = urlItem.Pattern;
                dr["page"] = urlItem.Page;
                dr["querystring"] = urlItem.QueryString;
                // The boolean RequestArgs is shown as "√" or "X".
                dr["requestargs"] = urlItem.RequestArgs ? "√" : "X";
                dt.Rows.Add(dr);
            }

            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }
        private void DeleteUrl()
        {
            CheckReadOnly();
            SiteUrls sitrurls = SiteUrls.GetSiteUrls();
            List<QuareNor.Cms.Custom.Model_URLRewrite> urlList = sitrurls.Urls;
            foreach (QuareNor.Cms.Custom.Model_URLRewrite urlItem in urlList)
            {
                // Names are compared exactly. When none match, nothing is changed and the redirect
                // still happens.
                if (urlItem.Name == this.uName)
                {
                    XmlDataDocument xpath_urlscofig = new XmlDataDocument();
                    xpath_urlscofig.Load(IConfig.ConfigPath + "reurl.config");
                    XmlNode urls = xpath_urlscofig.SelectSingleNode("/reurl/urls");
                    XmlNode url = null;
                    // Only rewrite children of /reurl/urls whose name attribute matches are taken.
                    // Nodes without that attribute are skipped, and the first match wins.
                    foreach (XmlNode node in urls.SelectNodes("rewrite"))
                    {
                        if (node.Attributes["name"] != null && node.Attributes["name"].Value == this.uName)
                        {
                            url = node;
                            break;
                        }
                    }
                    // The file is saved only when a node was removed.
                    if (url != null)
                    {
                        urls.RemoveChild(url);
                        xpath_urlscofig.Save(IConfig.ConfigPath + "reurl.config");
                    }
                    xpath_urlscofig = null;
                    // Removing from the list being enumerated is followed at once by break,
                    // because continuing the foreach after the change would throw
                    // InvalidOperationException.
                    urlList.Remove(urlItem);
                    break;
                }
            }
            Response.Redirect("./Admin.aspx");
        }
    }
}
