/*
 * Loads a data form definition by the fid query value. It rejects forms that are missing or have
 * an empty search_html or search_fields, using ShowMessager. On first load it sets the success and
 * failure message URLs and the add URL for the page markup, and renders the form's back_html.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_DataForm
{
    public class AddData : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Literal litHtml;

        private DataForm bllDataForm = new DataForm();

        protected string okUrl = "";
        protected string noUrl = "";
        protected string addUrl = "";
        protected string formId = "0";
        protected DataFormInfo dfInfo = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // A missing fid becomes "0". A non-numeric fid makes int.Parse below throw
            // FormatException.
            formId = Request.QueryString["fid"] == null ? "0" : Request.QueryString["fid"].Trim();
            dfInfo = bllDataForm.GetDataFormInfo(int.Parse(formId));

            if (dfInfo == null)
            {
                //表单信息不存在！
                ShowMessager("表单信息不存在！", QuareNor.Cms.Custom.Type_Message.Error);
            }

            if (dfInfo.search_html == "")
            {
                ShowMessager("表单搜索操作Html为空！", QuareNor.Cms.Custom.Type_Message.Error);
            }

            if (dfInfo.search_fields == "")
            {
                //表单列表字段为空！
                ShowMessager("表单列表字段为空！", QuareNor.Cms.Custom.Type_Message.Error);
            }

            // The URL fields are set only on first load, so on a postback they keep their empty
            // initial values.
            if (!IsPostBack)
            {
                okUrl = GetMessagerUrl("添加数据成功", QuareNor.Cms.Custom.Type_Message.Ok);
                noUrl = GetMessagerUrl("添加数据失败", QuareNor.Cms.Custom.Type_Message.Error);
                // The base parameters are joined with "&" when add_url already has a query,
                // otherwise with "?". For example, "add.aspx?x=1" gets "&…" appended while
                // "add.aspx" gets "?…".
                addUrl = dfInfo.add_url.IndexOf("?") >= 0 ? dfInfo.add_url + base.GetBaseParams("&") : dfInfo.add_url + base.GetBaseParams("?");
                litHtml.Text = dfInfo.back_html;
            }
        }
    }
}
