/*
 * Admin page that adds one URL rewrite rule. It rejects a name already present in the current rule
 * list. Otherwise it appends a rule, built from the name, pattern, page, query string and
 * request-arguments choice, to the rewrite configuration and drops the cached rule set.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Custom.Http;
using QuareNor.Cms.Utility;
using QuareNor.Safe;


namespace QuareNor.Cms.Web.Admin.Pre_UrlRewrite
{
    public partial class Add : QuareNor.Cms.Page.AdminPager
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            // Names are compared after trimming, using ordinary case-sensitive equality, so two
            // names that differ only in case both pass.
            List<Model_URLRewrite> list = SiteUrls.GetSiteUrls().Urls;
            foreach (Model_URLRewrite model in list)
            {
                if (model.Name == this.txtName.Text.Trim())
                {
                    ShowMessager("添加URl已存在!", Type_Message.Error);
                    return;
                }
            }

            // The radio value "1" maps to true; any other value maps to false.
            Model_URLRewrite modelRe = new Model_URLRewrite(this.txtName.Text.Trim(), this.txtPattern.Text.Trim(), this.txtPage.Text.Trim(), this.txtQuerystring.Text.Trim(), this.rblRequestargs.SelectedValue == "1");
            List<Model_URLRewrite> addlist = new List<Model_URLRewrite>();
            addlist.Add(modelRe);
            if (XmlWriter_ReurlConfig.AppendUrls(addlist))
            {
                // Runs only after a successful write; when the write fails, the cached instance is
                // left in place.
                SiteUrls.RemoveInstance();//清除缓存
                ShowMessager("添加URl成功!", Type_Message.Ok);
            }
            else
            {
                ShowMessager("添加URl失败!", Type_Message.Error);
            }
        }
    }
}
