/*
 * Shows the records of one data form as a paged HTML table. The form's definition, loaded by the
 * fid query parameter, sets the columns, search filters and cell formats. operate_fields decides
 * which "dat_" query parameters filter the records and how. search_fields decides the selected
 * columns, their header labels and any cell format strings. The table is built as a string into
 * litDataString, with a checkbox column first and an edit/delete column last. The total column
 * count is kept in hidColspan so later postbacks can read it.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_DataForm
{
    /// <summary>
    /// DataForm_Manage:表单数据管理
    /// </summary>
    public class Manage : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Literal litDataString;
        protected Literal litPager;
        protected HiddenField hidColspan;

        private DataForm bllDataForm = new DataForm();
        private int pageSize = 12;
        protected string okUrl = "";
        protected string noUrl = "";
        protected string delUrl = "";
        protected int colspan = 1;
        protected string jsonString = "{}";
        protected string formId = "0";
        protected string extNavHtml = "";
        protected DataFormInfo dfInfo = null;

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // A missing fid becomes "0". A non-numeric fid makes int.Parse below throw.
            formId = Request.QueryString["fid"] == null ? "0" : Request.QueryString["fid"].Trim();

            dfInfo = bllDataForm.GetDataFormInfo(int.Parse(formId));
            if (dfInfo == null)
            {
                ShowMessager("表单信息不存在！", Type_Message.Error);
            }
            if (dfInfo.search_html == "")
            {
                ShowMessager("表单搜索操作Html为空！", Type_Message.Error);
            }
            if (dfInfo.search_fields == "")
            {
                ShowMessager("表单列表字段为空！", Type_Message.Error);
            }

            if (!Page.IsPostBack)
            {
                // The {0} in the success text is left as a slot for the number of deleted rows.
                okUrl = GetMessagerUrl("删除{0}条数据成功", Type_Message.Ok);
                noUrl = GetMessagerUrl("删除数据失败", Type_Message.Error);
                delUrl = dfInfo.del_url;
                extNavHtml = dfInfo.ext_nav;
                rptAdmin_bind();
            }
            // On the first GET this runs after rptAdmin_bind has filled hidColspan. On postbacks
            // it reads the value posted back from that earlier render.
            colspan = int.Parse(hidColspan.Value);
        }

        //UI操作
        private void rptAdmin_bind() 
        {
            string page = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            int intPage = int.Parse(page);
            string sqllike = Request.QueryString["sqllike"] == null ? "" : Request.QueryString["sqllike"].Trim();

            //搜索操作
            StringBuilder sbWhere = new StringBuilder();
            // fid, sqllike and every used filter go into the pager links, so paging keeps the same
            // search.
            StringBuilder sbParams = new StringBuilder("&fid=" + formId + "&sqllike=" + sqllike);
            StringBuilder jsonSb = new StringBuilder();
            jsonSb.Append("{");
            bool isJson = true;
            string[] lists;
            // operate_fields holds "field:type" pairs. For "age:integer,name:text" with
            // dat_age=30, dat_name=Li and sqllike=name, the filter is " and age=30 and name like
            // '%Li%'".
            lists = dfInfo.operate_fields.Split(',');
            foreach (string item in lists)
            {
                string current = item;
                string[] sub = current.Split(':');
                if (sub.Length == 2)
                {
                    string subKey = sub[0].Trim();
                    string subFields = sub[1].Trim();
                    if (Request.QueryString["dat_" + subKey] != null) 
                    {
                        string subValue = Request.QueryString["dat_" + subKey].Trim();
                        if (subValue != "")
                        {
                            // isJson is true only until the first entry is written, so every later
                            // entry gets a leading comma.
                            if (isJson)
                            {
                                jsonSb.Append("\"dat_" + subKey + "\": \"" + subValue.Replace("\"", "\\\"") + "\"");
                                isJson = false;
                            }
                            else
                            {
                                jsonSb.Append(",\"dat_" + subKey + "\": \"" + subValue.Replace("\"", "\\\"") + "\"");
                            }

                            sbParams.Append("&dat_" + subKey + "=" + subValue);
                            // Integer fields are compared without quotes. A non-numeric value
                            // shows an error and adds no condition for that field.
                            if (subFields == "integer")
                            {
                                if (Utils.IsNumeric(subValue))
                                {
                                    sbWhere.Append(" and " + subKey + "=" + (string.IsNullOrEmpty(subValue) ? "0" : subValue));
                                }
                                else
                                {
                                    ShowMessager("搜索参数错误，参数类型不匹配！", Type_Message.Error);
                                }
                            }
                            else
                            {
                                // sqllike names the one field that is searched by substring. Every
                                // other text field needs an exact match.
                                if (sqllike == subKey)
                                {
                                    sbWhere.Append(" and " + subKey + " like '%" + DataHelper.SqlFilter(subValue) + "%'");
                                }
                                else
                                {
                                    sbWhere.Append(" and " + subKey + "='" + DataHelper.SqlFilter(subValue) + "'");
                                }
                            }
                        }
                    }
                }
            }
            jsonSb.Append("}");
            this.jsonString = jsonSb.ToString();

            //数据搜索
            string tableIdName = "";
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            StringBuilder columnStr = new StringBuilder();
            // search_fields holds "column:label" or "column:label:format" entries. Entries with
            // any other number of parts are ignored.
            lists = dfInfo.search_fields.Split(',');
            foreach (string item in lists)
            {
                string current = item;
                string[] sub = current.Split(':');
                int length = sub.Length;
                if (length == 2 || length == 3)
                {
                    // The id column keeps its real name so that dr[table_id_name] works for the
                    // checkbox and the links. Its label is saved in tableIdName for the header.
                    if (sub[0] == dfInfo.table_id_name)
                    {
                        tableIdName = sub[1];
                        columnStr.Append(sub[0] + ",");
                    }
                    else
                    {
                        // Every other column is selected under its label, for example "title as
                        // 标题".
                        columnStr.Append(sub[0] + " as " + sub[1] + ",");
                    }
                    if (length == 3)
                    {
                        // The format is keyed by the label because the alias becomes the result
                        // column's name. A duplicate label makes Dictionary.Add throw.
                        dictionary.Add(sub[1].Trim(), sub[2]);
                    }
                }
            }

            int count = 0;
            // Unlike the other list pages, intPage is passed here unchanged.
            DataTable dt = bllDataForm.GetRecordList(dfInfo, pageSize, intPage, columnStr.ToString().TrimEnd(','), sbWhere.ToString(), "id", out count);
            litPager.Text = Pager.Pagination(count, pageSize, intPage, "?page={0}" + sbParams.ToString(),"",true, true);
            
            string headFormat = "<td align=\"center\" {0} height=\"25\" nowrap=\"nowrap\" bgcolor=\"#DDE9FF\">{1}</td>";
            string itemFormat = "<td align=\"center\" nowrap=\"nowrap\" bgcolor=\"#F4FBFF\">{0}</td>";

            StringBuilder sbString = new StringBuilder();

            int colspan2 = dt.Columns.Count;
            // Integer division spreads the width evenly: 3 columns give 33% each. A result with no
            // columns would throw DivideByZeroException.
            int fieldWidth = 100 / colspan2;
            sbString.AppendLine("<tr>");
            sbString.AppendLine(string.Format(headFormat, "width=\"25\"", ""));
            for (int k = 0; k < colspan2; k++)
            {
                string fieldName = dt.Columns[k].ColumnName;
                // The id column is shown under the label saved in tableIdName rather than under
                // its raw name.
                if (fieldName == dfInfo.table_id_name)
                {
                    fieldName = tableIdName;
                }
                sbString.AppendLine(string.Format(headFormat, "width=\"" + fieldWidth + "%\"", fieldName));
            }
            sbString.AppendLine(string.Format(headFormat, "width=\"100\"", "操作"));
            sbString.AppendLine("</tr>");

            foreach (DataRow dr in dt.Rows)
            {
                sbString.AppendLine("<tr>");
                sbString.AppendLine(string.Format(itemFormat, "<input name=\"iptbox\" type=\"checkbox\" value=\"" + dr[dfInfo.table_id_name].ToString() + "\" />"));

                for (int k = 0; k < colspan2; k++)
                {
                    string fieldName = dt.Columns[k].ColumnName;
                    if (dictionary.ContainsKey(fieldName))
                    {
                        // The value is HTML-encoded before the format is applied. With format
                        // "<b>{0}</b>", a value "a<b" renders as "<b>a&lt;b</b>".
                        sbString.AppendLine(string.Format(itemFormat, string.Format(dictionary[fieldName], HttpUtility.HtmlEncode(dr[k].ToString()))));
                    }
                    else
                    {
                        sbString.AppendLine(string.Format(itemFormat, HttpUtility.HtmlEncode(dr[k].ToString())));
                    }
                }

                // ext_nav is a format string: {0} receives formId and {1} receives the row's id.
                string ext_nav = extNavHtml != "" ? string.Format(extNavHtml, formId, dr[dfInfo.table_id_name].ToString()) : "";
                sbString.AppendLine(string.Format(itemFormat, ext_nav + "<a href=\"EditData.aspx?id=" + dr[dfInfo.table_id_name].ToString() + GetBaseParams("&") +"\">编辑</a> | <a href=\"javascript:void()\" onClick=\"if(window.confirm('确定删除 [" + dr[dfInfo.table_id_name].ToString() + "] 吗?')){delSubmit('idlist=" + dr[dfInfo.table_id_name].ToString() + GetBaseParams("&") +"')};\">删除</a>"));
                sbString.AppendLine("</tr>");
            }

            // Checkbox column plus data columns plus operation column: 3 data columns give 5.
            hidColspan.Value = (colspan2 + 2).ToString();
            litDataString.Text = sbString.ToString();
        }
    }
}
