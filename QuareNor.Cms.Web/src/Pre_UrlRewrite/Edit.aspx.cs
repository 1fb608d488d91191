/*
 * Edits one URL rewrite rule, chosen by the "name" query value. BindData copies the matching rule
 * from the cached rule set into the form. btnEdit_Click finds the same rule again, overwrites its
 * fields from the form, writes it back through XmlWriter_ReurlConfig.UpdateUrls and then drops the
 * cached set so that later requests reload it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_UrlRewrite
{
    public class Edit : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.TextBox txtPattern;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected System.Web.UI.WebControls.TextBox txtPage;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox txtQuerystring;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RadioButtonList rblRequestargs;
        protected System.Web.UI.WebControls.Button btnEdit;

        /// <summary>
        /// Read again on every request, postbacks included, because the field does not persist; a
        /// missing value gives an empty string.
        /// </summary>
        string uName;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            uName = Request.QueryString["name"] == null ? "" : Request.QueryString["name"].Trim();
            if (!IsPostBack)
            {
                BindData();
            }
        }

        private void BindData()
        {
            List<Model_URLRewrite> list = QuareNor.Cms.Custom.Http.SiteUrls.GetSiteUrls().Urls;
            foreach (Model_URLRewrite m in list)
            {
                // The match is exact and case-sensitive, and the first match wins; if no rule
                // matches, the form stays blank.
                if (m.Name == uName)
                {
                    txtName.Text = m.Name;
                    txtPattern.Text = m.Pattern;
                    txtPage.Text = m.Page;
                    txtQuerystring.Text = m.QueryString;
                    // The radio list uses "1" for true and "2" for false, and the save below
                    // treats only "1" as true.
                    rblRequestargs.SelectedValue = m.RequestArgs ? "1" : "2";
                    break;
                }
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            bool flag = false;

            List<Model_URLRewrite> list = QuareNor.Cms.Custom.Http.SiteUrls.GetSiteUrls().Urls;
            foreach (Model_URLRewrite m in list)
            {
                // The rule is found by the name from the query string, not by the text box, so the
                // box can hold a new name while the old one still locates the rule.
                if (m.Name == uName)
                {
                    m.Name = txtName.Text.Trim();
                    m.Pattern = txtPattern.Text.Trim();
                    m.Page = txtPage.Text.Trim();
                    m.QueryString = txtQuerystring.Text.Trim();
                    m.RequestArgs = rblRequestargs.SelectedValue == "1";

                    List<Model_URLRewrite> rlist = new List<Model_URLRewrite>();
                    rlist.Add(m);
                    flag = XmlWriter_ReurlConfig.UpdateUrls(rlist);
                    // The cached set is dropped whatever UpdateUrls returned, so the next request
                    // rereads the stored configuration.
                    QuareNor.Cms.Custom.Http.SiteUrls.RemoveInstance();
                    break;

                }
            }
            // flag also stays false when no rule had the given name, so that case shows the same
            // failure message as a failed write.
            if (flag)
            {
                ShowMessager("修改URl成功!", QuareNor.Cms.Custom.Type_Message.Ok);
            }
            else
            {
                ShowMessager("修改URl失败!", QuareNor.Cms.Custom.Type_Message.Error);
            }
        }

    }
}
