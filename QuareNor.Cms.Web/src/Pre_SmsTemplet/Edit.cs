/*
 * Edits an SMS template. The first request loads the template named by the "id" query value into
 * the form and records the referring page; the update button writes the form back under that id
 * and returns the user. Because sid is set in every Page_Load, it is ready when the click handler
 * runs later in the same postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin.Pre_SmsTemplet
{
    /// <summary>
    /// SmsTemplet_Edit:短信模板修改类
    /// </summary>
    public class Edit : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txtName;
        protected TextBox txtContent;
        protected TextBox txtMobiles;
        protected Button btnUpdate;
        protected HiddenField hidReferrer;

        /// <summary>
        /// Holds the template id as text, or "0" when the query has no id.
        /// </summary>
        private string sid = "0";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();
            if (!Page.IsPostBack)
            {
                BindData(int.Parse(sid));
            }
        }

        //绑定内容
        private void BindData(int id)
        {
            SmsTempletInfo m = new SmsTemplet().GetSmsTempletInfo(id);
            if (m != null)
            {
                txtName.Text = m.tmpname;
                txtMobiles.Text = m.mobiles;
                txtContent.Text = m.content;
            }
            // Filled only while empty, so after postbacks it still holds the page the user arrived
            // from.
            if (hidReferrer.Value.Trim() == "")
            {
                Uri url = Request.UrlReferrer;
                if (url != null)
                {
                    hidReferrer.Value = url.ToString();
                }
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            // A fresh object is built, so only id, name, mobiles and content are set for the
            // update.
            SmsTempletInfo m = new SmsTempletInfo();
            m.id = int.Parse(sid);
            m.tmpname = txtName.Text.Trim();
            m.mobiles = txtMobiles.Text.Trim();
            m.content = txtContent.Text.Trim();
            if (new SmsTemplet().Update(m))
            {
                string sUrl = hidReferrer.Value.Trim();
                string sUrl2 = Request.Url != null ? Request.Url.ToString() : Request.RawUrl;
                // An empty referrer, or one that is this page itself, sends the user to List.aspx.
                // Otherwise IsGotoMessager decides between a success message and a redirect back
                // to the referrer.
                if (sUrl == "" || sUrl == sUrl2)
                {
                    Response.Redirect("./List.aspx" + GetBaseParams("?"));
                }
                else
                {
                    if (IsGotoMessager())
                    {
                        ShowMessager("修改短信模板成功！", Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(sUrl);
                    }
                }
            }
            else
            {
                ShowMessager("修改短信模板失败！", Type_Message.Error);
            }
        }
    }
}
