/*
 * Prepares the edit page for one record of a configurable data form. It reads the record id and
 * the form id from the query string and loads the form definition. On the first GET it fills
 * protected strings for the page markup: the success and failure message URLs, the update URL
 * carrying the record id, the form's back HTML, and a JSON object of the record's current values
 * keyed by operate field. No save happens in this class.
 */
using System;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_DataForm
{
    public class EditData : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal litHtml;
        protected global::System.Web.UI.WebControls.HiddenField hidReferrer;

        QuareNor.Cms.BLL.DataForm bllDataForm = new QuareNor.Cms.BLL.DataForm();
        protected string okUrl = "";
        protected string noUrl = "";
        /// <summary>
        /// Set to the lowercase text "true" or "false" from IsGotoMessager on the first GET.
        /// </summary>
        protected string isGoMessager = "false";
        protected string uptUrl = "";
        /// <summary>
        /// Stays an empty JSON object on postbacks, because InitData runs only on the first GET.
        /// </summary>
        protected string jsonString = "{}";
        /// <summary>
        /// 信息ID
        /// </summary>
        protected int infoId = 0;
        /// <summary>
        /// 表单ID
        /// </summary>
        protected int formId = 0;
        /// <summary>
        /// 表单模型
        /// </summary>
        protected DataFormInfo dfInfo = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            //验证GET参数
            int.TryParse(Request.QueryString["id"], out infoId);
            int.TryParse(Request.QueryString["fid"], out formId);
            dfInfo = bllDataForm.GetDataFormInfo(formId);
            // A missing or non-numeric id parses to 0, which is the value this check catches.
            if (infoId == 0)
            {
                ShowMessager("修改失败，参数错误！");
            }
            if (dfInfo == null)
            {
                ShowMessager("表单信息不存在！");
            }
            if (dfInfo.search_html == "")
            {
                ShowMessager("表单搜索操作Html为空！");
            }
            if (dfInfo.search_fields == "")
            {
                ShowMessager("表单列表字段为空！");
            }
            if (!IsPostBack)
            {
                isGoMessager = IsGotoMessager() ? "true" : "false";
                okUrl = GetMessagerUrl("修改数据成功", Type_Message.Ok);
                noUrl = GetMessagerUrl("修改数据失败", Type_Message.Error);

                // The id and base parameters are joined with '?' when upt_url has no query yet and
                // with '&' otherwise; for example, upt_url Save.aspx with id 7 gives
                // Save.aspx?id=7 followed by GetBaseParams("&").
                uptUrl = (dfInfo.upt_url.IndexOf("?") < 0) ? (dfInfo.upt_url + "?id=" + infoId + GetBaseParams("&")) : (dfInfo.upt_url + "&id=" + infoId + GetBaseParams("&"));
                litHtml.Text = dfInfo.back_html;
                InitData();
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Asks for one row whose table_id_name column equals infoId; the filter text starts
            // with " and " so it can be appended to an existing condition.
            var dt = bllDataForm.GetRecordList(dfInfo, 1, " and " + dfInfo.table_id_name + "=" + infoId);
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            bool isFirst = true;
            // operate_fields is a comma list of name:label pairs. Only entries that split into
            // exactly two parts are used, and only the trimmed part before the colon is read. For
            // example, "title:Title,body:Body" gives the keys title and body.
            string[] fieldList = dfInfo.operate_fields.Split(',');
            foreach (string field in fieldList)
            {
                string[] list = field.Split(':');

                if (list.Length == 2)
                {
                    string key = list[0].Trim();
                    // A key that is not a column of the result gets an empty value; reading
                    // Rows[0] assumes the record was found.
                    string value = dt.Columns.Contains(key) ? dt.Rows[0][key].ToString() : "";
                    // isFirst puts a comma before every entry except the first, so the object
                    // stays valid JSON.
                    if (isFirst)
                    {
                        // Keys get the dat_ prefix. Backslashes are doubled first so the
                        // backslashes added afterwards for quotes, CR and LF are not doubled
                        // again; for example, C:\x becomes C:\\x and a line break becomes \n.
                        sb.Append("\"dat_" + key + "\": \"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"");
                        isFirst = false;
                    }
                    else
                    {
                        sb.Append(",\"dat_" + key + "\": \"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"");
                    }
                }
            }
            sb.Append("}");
            jsonString = sb.ToString();
            if (hidReferrer.Value.Trim() == "")
            {
                var urlReferrer = Request.UrlReferrer;
                if (urlReferrer != null)
                {
                    hidReferrer.Value = urlReferrer.ToString();
                }
            }
        }
    }
}
