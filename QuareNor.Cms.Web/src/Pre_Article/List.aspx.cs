/*
 * Lists a channel's articles for administrators, page by page, filtered by keyword and by
 * extra-field conditions, and runs single and batch delete, recommend, stick and publish actions
 * on them. Page_Load settles the channel from the query string, a cookie or the first channel, and
 * loads clInfo and slInfo, which the later steps read. On first load it fills the menu and
 * search-field lists, runs the action named by the t parameter, and only then queries and binds
 * the list. Extra-field filters arrive as one ext_field string that GetExtFieldSql turns into SQL
 * conditions, and GetFieldSearchCode renders the inputs behind it. For static channels, publishing
 * writes an HTML file through PageBuilder and unpublishing deletes that file.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Article
{
	/// <summary>
	/// List 的摘要说明。
	/// </summary>
	public partial class List : AdminPager
	{
        private QuareNor.Cms.BLL.Category bllCategory = new QuareNor.Cms.BLL.Category();
        private QuareNor.Cms.BLL.Article bllArticle = new QuareNor.Cms.BLL.Article();
        private QuareNor.Cms.BLL.Channel bllChannel = new QuareNor.Cms.BLL.Channel();
        private QuareNor.Cms.BLL.SysModel bllSysModel = new QuareNor.Cms.BLL.SysModel();
        /// <summary>
        /// Physical path of the site root, set on first load before the list is bound;
        /// rptAdmin_ItemDataBound puts it in front of each article's relative HTML path to test
        /// whether the file exists.
        /// </summary>
        private string rootpath = "";
        /// <summary>
        /// Rows per page, passed both to GetList and to the pager so that the page links match the
        /// rows returned.
        /// </summary>
        private int pageSize = 15;//输出的记录数
        protected string keyword = "";
        protected string isexact = "";//精确查找
        /// <summary>
        /// Page number as text from the query string, "0" when absent.
        /// </summary>
        protected string currPageCount = "0";
        protected int channelId = 0;
        protected QuareNor.Cms.Model.ChannelInfo clInfo = null;
        protected SysModelInfo slInfo = null;
        /// <summary>
        /// Filled by BindData with the second part of each article_search_fields entry.
        /// </summary>
        protected System.Collections.Generic.List<string> teList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Filled by BindData with pairs of the first part and the optional third part of each
        /// entry, or an empty value when there is no third part.
        /// </summary>
        protected System.Collections.Generic.List<QuareNor.Common.NameValue> ctList = new System.Collections.Generic.List<QuareNor.Common.NameValue>();

        /// <summary>
        /// Only column names made of letters, digits and underscores are allowed into the generated
        /// SQL text.
        /// </summary>
        private static readonly Regex extFieldNameRegex = new Regex(@"^\w+$");
        /// <summary>
        /// The only comparison symbols accepted; "%" means a like match and any other symbol drops
        /// the condition.
        /// </summary>
        private static readonly string[] extFieldSymbols = new string[] { "=", "<>", "!=", ">", ">=", "<", "<=", "%" };

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Runs first, before any query parameter is read or any action taken.
            CheckPower();

            // Stays "null" when the channel comes from cid; otherwise it holds the id read from
            // the cookie, so the check below rewrites the cookie only when the channel in use
            // differs from it.
            string _channelId = "null";
            int.TryParse(Request.QueryString["cid"], out channelId);
            if (channelId == 0)
            {
                // Without cid, falls back to the channel remembered in the cookie; an empty or
                // non-numeric cookie leaves 0.
                int.TryParse(GetCookieChannelId(), out channelId);
                _channelId = channelId.ToString();
                if (channelId == 0)
                {
                    // Last fallback: the id of the first channel found with an empty condition.
                    int.TryParse(bllChannel.GetObjectString("id",""), out channelId);
                    if (channelId == 0)
                    {
                        // No channel exists at all, so the user is sent to create one.
                        Response.Redirect("../Channel/Add.aspx");
                        return;
                    }
                }
            }
            // Example: the cookie holds 7 and cid is absent, so "7" equals "7" and nothing is
            // written; with cid=5, "null" differs from "5" and the cookie becomes 5.
            if (_channelId != channelId.ToString())
            {
                SetCookieChannelId(channelId);
            }

            clInfo = bllChannel.GetChannelInfo(channelId);
            // Single-page channels have no article list, so loading stops here with an error
            // message.
            if (clInfo.is_single)
            {
                ShowMessager("该栏目为单页类型不允许添加内容！", Custom.Type_Message.Error);
                return;
            }
            // The content model is found through the channel, and its id selects the table used by
            // every article call below.
            slInfo = bllSysModel.GetSysModelInfo(QuareNor.Cms.BLL.Channel.GetSysModelId(channelId));
            if (!IsPostBack)
            {
                int aid = 0;
                int.TryParse(Request.QueryString["id"], out aid);
                string s_type = Request.QueryString["t"];
                rootpath = Server.MapPath("/");

                BindData();

                // The action runs before InitData queries the list, so the article already shows
                // its new state. A commend, stick or publish value of "1" turns the flag on and
                // anything else turns it off. An unknown or missing t does nothing, and the return
                // values are not checked here.
                switch (s_type)
                {
                    case "delete": Delete_news(aid); break;
                    case "commend": Commend_news(aid, Request["commend"] == "1"); break;
                    case "stick": Stick_news(aid, Request["stick"] == "1"); break;
                    case "publish": Publish_news(aid, Request["publish"] == "1"); break;
                }

                InitData();
            }
		}

        private void InitData()
		{
            // Trimmed keyword; isexact "1" asks GetList for an exact match and any other value for
            // a fuzzy one.
            keyword = Request.QueryString["keyword"] == null ? "" : Request.QueryString["keyword"].Trim();
            isexact = Request.QueryString["isexact"] == null ? "0" : Request.QueryString["isexact"].Trim();
            //排序处理
            string orderBy = "id";
            string sExtField = Request.QueryString["ext_field"] == null ? "" : Request.QueryString["ext_field"];
            //构造查询分页URL
            string URL = "?keyword=" + keyword+"&isexact="+isexact+"&page={0}&ext_field=" + sExtField + GetBaseParams("&");
            //地址获取页码
            currPageCount = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            // An absent page gives 0; non-numeric text makes int.Parse throw.
            int currpage = int.Parse(currPageCount);
            int count = 0;
            // count receives the total number of matching rows, which the pager needs to work out
            // the number of pages.
            DataTable dt = bllArticle.GetList(QuareNor.Cms.BLL.Channel.GetSysModelId(channelId), channelId, pageSize, currpage, keyword, (isexact=="1"), orderBy, GetExtFieldSql(sExtField), out count);
            //分页
            litPager.Text = QuareNor.Common.Pager.Pagination(count, pageSize, currpage, URL, "", true, true);
            //数据绑定
            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
            // Keeps the current ext_field string in the form so the filters survive the round
            // trip.
            hidExtField.Value = sExtField;
        }
        /// <summary>
        /// 获取扩展字段SQL条件
        /// </summary>
        /// <param name="extField"></param>
        /// <returns></returns>
        private string GetExtFieldSql(string extField)
        {
            // Entries are separated by commas, and each splits on '|' into column, value, type and
            // symbol. Entries with fewer than four parts are skipped, and invalid ones add "".
            // Example: "price|10|integer|>,name|ab|string|%" gives " and price>10 and name like
            // '%ab%'". An empty input gives "".
            System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
            if (extField != "")
            {
                string[] arrList = extField.Split(',');
                foreach (string s in arrList)
                {
                    string[] arrM = s.Split('|');
                    if (arrM.Length < 4) { continue; }
                    strWhere.Append(GetExtFieldWhere(arrM[0], arrM[1], arrM[2], arrM[3]));
                }
            }
            return strWhere.ToString();
        }
        /// <summary>
        /// Builds one " and ..." condition from a column, value, type and symbol, or returns ""
        /// when any part fails its check, so a bad entry only drops its own filter.
        /// </summary>
        private string GetExtFieldWhere(string kStr, string vStr, string tStr, string cStr)
        {
            // The column name must match the word-character pattern and the symbol must be on the
            // list, because both go into the SQL text as they are.
            if (!extFieldNameRegex.IsMatch(kStr) || Array.IndexOf(extFieldSymbols, cStr) < 0)
            {
                return "";
            }
            // Doubles single quotes so the value stays inside its quoted SQL literal.
            vStr = vStr.Replace("'", "''");
            switch (tStr)
            {
                case "datetime":
                    // 如果 cStr 等于 % 表示模糊
                    if (cStr == "%")
                    {
                        // A fuzzy date match compares the column as text with the raw value.
                        return " and " + kStr + " like '%" + vStr + "%'";
                    }
                    else
                    {
                        DateTime date;
                        // A value that does not parse as a date drops the condition.
                        if (!DateTime.TryParse(vStr, out date))
                        {
                            return "";
                        }
                        string v = "";
                        // The day difference between the given date and the column is compared
                        // with 0. For example, ">" keeps rows whose day falls after the given day
                        // and "=" keeps the same day. SiteConfig.IsAccess switches to the Access
                        // form of the syntax.
                        if (!SiteConfig.IsAccess)
                        {
                            //回避参数 YEAR,MONTH,DAY
                            //cStr 是 >、>=、=、<=、< 中的一个来判断大小
                            v = " and datediff(day,'" + vStr + "'," + kStr + ")" + cStr + "0";
                        }
                        else
                        {
                            // Access syntax: the 'd' interval and a date literal between # signs.
                            v=" and datediff('d',#" + vStr + "#," + kStr + ")" + cStr + "0";
                        }
                        return v;
                    }
                case "string":
                    if (cStr == "%")
                    {
                        return " and " + kStr + " like '%" + vStr + "%'";
                    }
                    else
                    {
                        // Example: "name|ab|string|=" gives " and name='ab'".
                        return " and " + kStr + cStr + "'" + vStr + "'";
                    }
                case "integer":
                    decimal number;
                    // The value must parse as a number with invariant-culture rules; the original
                    // text, not the parsed number, is what goes into the condition, e.g. "10" with
                    // ">=" gives " and price>=10".
                    if (!decimal.TryParse(vStr, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                    {
                        return "";
                    }
                    return " and " + kStr + cStr + vStr;
                default: break;
            }
            // Types other than datetime, string and integer add no condition.
            return "";
        }
        protected string GetFieldSearchCode()
        {
            // Renders one table row per search field defined for the current model. Each row has a
            // checkbox, a value control and hidden type and symbol inputs, all named by the
            // column, so they carry the same pieces GetExtFieldSql reads from each ext_field
            // entry.
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append("<table cellpadding=\"2\" cellspacing=\"5\" width=\"100%\">");
            Cms.BLL.FieldSearch fieldSearch = new Cms.BLL.FieldSearch();
            // Reads slInfo, so it depends on Page_Load having loaded the model.
            DataTable dtFieldSearch = fieldSearch.GetList(slInfo.id, "");
            foreach (DataRow dr in dtFieldSearch.Rows)
            {
                strBuilder.Append("<tr>");
                strBuilder.Append("<td valign=\"top\">");
                strBuilder.Append("<label for=\"ext_k_"+dr["column"].ToString()+"\" style=\"cursor:pointer;\">");
                strBuilder.Append("<input id=\"ext_k_" + dr["column"].ToString() + "\" name=\"ext_k_" + dr["column"].ToString() + "\" type=\"checkbox\" />" + dr["title"].ToString());
                strBuilder.Append("</label>");
                strBuilder.Append("</td>");
                strBuilder.Append("<td valign=\"top\">");
                
                // A non-empty category list turns the value control into a drop-down of
                // categories; otherwise it is a text box.
                string category_no_list = dr["category_no_list"].ToString().Trim();
                if (category_no_list != "")
                {
                    System.Text.StringBuilder _option = new System.Text.StringBuilder();
                    // is_sub_category "0" lists the named categories themselves; any other value
                    // lists their subcategories.
                    DataTable dtOrder = dr["is_sub_category"].ToString() == "0" ? bllCategory.GetOrderList(category_no_list) : bllCategory.GetSubList(category_no_list, true);
                    foreach (DataRow _dr in dtOrder.Rows)
                    {
                        // no_list_len is the category's depth and sets its indentation below.
                        int no_list_len = int.Parse(_dr["no_list_len"].ToString()); 
                        // h_value
                        string _val = _dr["is_h_value"].ToString() == "1" ? _dr["h_value"].ToString() : _dr["no_list"].ToString();
                        string _title = _dr["name"].ToString();
                        // Depth 1 is shown as is; depth 3, for example, gets two full-width spaces
                        // and "├ " in front.
                        _title=(no_list_len==1)?_title:Utils.StringOfChar(no_list_len-1,"　")+"├ "+_title;
                        // The option equal to the field's default value starts selected.
                        string _selected = _val == dr["default_value"].ToString() ? " selected " : "";
                        _option.Append("<option value =\"" + _val + "\" " + _selected + ">" + _title + "</option>");
                    }
                    strBuilder.Append("<select id=\"ext_v_" + dr["column"].ToString() + "\" name=\"ext_v_" + dr["column"].ToString() + "\" style=\"width:110px;\">" + _option.ToString() + "</select>");
                }
                else
                {
                    string _onclick = "";
                    string _default_value = dr["default_value"].ToString();
                    if (dr["type"].ToString() == "datetime")
                    {
                        _onclick = "onclick=\"return Calendar('ext_v_" + dr["column"].ToString() + "');\"";
                        // A date field with no default starts on today's date in the server's
                        // short date format.
                        _default_value = _default_value == "" ? DateTime.Now.ToShortDateString() : _default_value;
                    }
                    strBuilder.Append("<input id=\"ext_v_" + dr["column"].ToString() + "\" name=\"ext_v_" + dr["column"].ToString() + "\" type=\"text\" style=\"width:110px;\" " + _onclick + " value=\"" + _default_value + "\" />");
                }
                strBuilder.Append("<input id=\"ext_t_" + dr["column"].ToString() + "\" name=\"ext_t_" + dr["column"].ToString() + "\" type=\"hidden\" value=\"" + dr["type"].ToString() + "\" />");
                strBuilder.Append("<input id=\"ext_c_" + dr["column"].ToString() + "\" name=\"ext_c_" + dr["column"].ToString() + "\" type=\"hidden\" value=\"" + dr["symbol"].ToString() + "\" />");
                strBuilder.Append("<br />");
                // Grey hint text showing the field's type and comparison as stored.
                strBuilder.Append("<span style=\"color:Gray\">" + dr["type_text"].ToString() + "," + dr["symbol_text"].ToString() + "</span>");
                strBuilder.Append("</td>");
                strBuilder.Append("</tr>");
            }

            strBuilder.Append("</table>");
            return strBuilder.ToString();
        }

        private void BindData()
        {
            // 初始化扩展字段 和 表单项
            string[] fields = slInfo.article_search_fields.Split(',');
            // Each entry is colon-separated; entries with fewer than two parts are skipped.
            // Example: "a:b" adds "b" to teList and (a, "") to ctList, while "a:b:c" adds (a, c).
            foreach (string field in fields)
            {
                string[] s = field.Split(':');
                if (s.Length < 2)
                {
                    continue;
                }
                teList.Add(s[1]);
                if (s.Length == 2)
                {
                    ctList.Add(new QuareNor.Common.NameValue(s[0], ""));
                }
                else
                {
                    ctList.Add(new QuareNor.Common.NameValue(s[0], s[2]));
                }
            }

            // 栏目列表
            DataTable dt = bllChannel.GetMenuList("");
            ddlMenu.Items.Clear();
            ddlMenu.Items.Add(new ListItem("请选择栏目", ""));
            foreach (DataRow dr in dt.Rows)
            {
                // no_list_len is the channel's depth in the tree; depth 1 is shown without
                // indentation.
                int tag = int.Parse(dr["no_list_len"].ToString());
                string title = dr["title"].ToString();
                string itemId = dr["id"].ToString();
                // 是否存在模板
                string has_show_templet = dr["has_show_templet"].ToString();
                if (tag != 1)
                {
                    title = "├ " + title;
                    // Example: depth 3 gives two full-width spaces, then "├ " and the title.
                    title = Utils.StringOfChar(tag - 1, "　") + title;
                }
                ListItem item = new ListItem(title, itemId);
                // Static channels without a show template get a light grey background.
                if (dr["is_create_static"].ToString() == "1")
                {
                    if (has_show_templet != "1")
                    {
                        item.Attributes.Add("style", "background-color:#F0F0F0;");
                    }
                }
                // Single-page channels are greyed and disabled, because Page_Load refuses to list
                // them.
                if (dr["is_single"].ToString() == "1")
                {
                    item.Attributes.Add("style", "background-color:#BEBEBE;");
                    item.Attributes.Add("disabled", "disabled");
                }
                ddlMenu.Items.Add(item);
            }
            // Selects the channel being shown, so the menu matches the list.
            ddlMenu.SelectedValue = channelId.ToString();
        }

        /// <summary>
        /// Returns true only when the article row is found, the link update succeeds where one is
        /// needed, and the delete call succeeds; the batch handler counts these results.
        /// </summary>
        private bool Delete_news(int id)
        {
            // Read-only check before any change is made.
            CheckReadOnly();
            DataRow articleRow = new Article().GetDataRow(slInfo.id, id);
            // A missing article counts as a failure.
            if (articleRow == null) { return false; }
            QuareNor.Cms.Model.ArticleInfo aInfo = new QuareNor.Cms.Model.ArticleInfo();
            aInfo.id = id;
            aInfo.channel_id = int.Parse(articleRow["channel_id"].ToString());
            // For static channels, the previous and next link HTML is built and saved to the
            // article first; if that save fails, the article is not deleted. The fixed fallback
            // text is stored when there is no neighbour.
            if (clInfo.is_create_static)
            {
                string prevPage = bllArticle.GetPrevFormat(slInfo.id, aInfo.channel_id, id, "id,create_path,pagename,title", "<a id=\"pntPrevious{0}\" href=\"{1}{2}.html\">{3}</a>");
                aInfo.SetExtField("prevpage", "string", prevPage != "" ? prevPage : "没有了");
                string nextPage = bllArticle.GetNextFormat(slInfo.id, aInfo.channel_id, id, "id,create_path,pagename,title", "<a id=\"pntNext{0}\" href=\"{1}{2}.html\">{3}</a>");
                aInfo.SetExtField("nextpage", "string", nextPage != "" ? nextPage : "没有了");
                if (!bllArticle.UpdateData(slInfo.id, aInfo))
                {
                    return false;
                }
            }
            // Flags whether addtime falls on today's calendar day, compared as yyyyMMdd strings.
            bool addtimeisToday = (DateTime.Now.ToString("yyyyMMdd") == aInfo.addtime.ToString("yyyyMMdd"));
            return bllArticle.Delete(slInfo.id, aInfo.channel_id, aInfo.id, addtimeisToday);
        }

        /// <summary>
        /// Publishes or withdraws one article and returns false if any step fails. Publishing with
        /// no show template for the channel still counts as success.
        /// </summary>
        private bool Publish_news(int id, bool isPublish)
        {
            CheckReadOnly();
            bool result = true;
            // The row supplies the channel id, create_path and pagename for the file steps below.
            DataRow dr = new Article().GetDataRow(slInfo.id, id);
            if (isPublish)
            {
                if (bllArticle.Publish(slInfo.id, id, true))
                {
                    // The show template is looked up by the key "<numeric Show page type>-<channel
                    // id>".
                    TempletInfo _tInfo = new QuareNor.Cms.BLL.Templet().GetTempletInfo(((int)QuareNor.Cms.Custom.PageType.Show) + "-" + dr["channel_id"].ToString());
                    if (_tInfo != null)
                    {
                        Cms.Utility.FileBuilder _fileBuilder = new Cms.Utility.FileBuilder();
                        _fileBuilder.ChannelId = int.Parse(dr["channel_id"].ToString());
                        _fileBuilder.IdValue = id;
                        _fileBuilder.FileCreatePath = dr["create_path"].ToString();
                        _fileBuilder.FilePath = _tInfo.file_path;
                        _fileBuilder.FileName = dr["pagename"].ToString();
                        _fileBuilder.FileExtName = _tInfo.file_ext_name;
                        _fileBuilder.IsZipFile = clInfo.is_ziphtml;

                        // Only static channels refresh the previous and next links and write the
                        // HTML file; the links must be saved before the page is built.
                        if (clInfo.is_create_static)
                        {
                            QuareNor.Cms.Model.ArticleInfo aInfo = new QuareNor.Cms.Model.ArticleInfo();
                            aInfo.id = id;
                            aInfo.channel_id = int.Parse(dr["channel_id"].ToString());
                            string prevPage = bllArticle.GetPrevFormat(slInfo.id, aInfo.channel_id, id, "id,create_path,pagename,title", "<a id=\"pntPrevious{0}\" href=\"{1}{2}.html\">{3}</a>");
                            aInfo.SetExtField("prevpage", "string", prevPage != "" ? prevPage : "没有了");
                            string nextPage = bllArticle.GetNextFormat(slInfo.id, aInfo.channel_id, id, "id,create_path,pagename,title", "<a id=\"pntNext{0}\" href=\"{1}{2}.html\">{3}</a>");
                            aInfo.SetExtField("nextpage", "string", nextPage != "" ? nextPage : "没有了");
                            if (bllArticle.UpdateData(slInfo.id, aInfo))
                            {
                                string _vTemp = PageBuilder.CreateStatic(_fileBuilder, PageType.Show);
                                // CreateStatic returns "" on success; any other text counts as a
                                // failure.
                                if (_vTemp != "")
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                result = false;
                            }
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                // Withdrawing from a static channel also removes its generated create_path +
                // pagename + ".html" file, if that file exists.
                if (bllArticle.Publish(slInfo.id, id, false))
                {
                    if (clInfo.is_create_static)
                    {
                        // 删除静态文件
                        string topath = Server.MapPath(dr["create_path"].ToString() + dr["pagename"].ToString() + ".html");
                        if (File.Exists(topath))
                        {
                            File.Delete(topath);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Thin wrapper: read-only check, then set or clear the recommend flag in the model's
        /// table.
        /// </summary>
        private bool Commend_news(int id, bool commend)
        {
            CheckReadOnly();
            return bllArticle.Commend(slInfo.id, id, commend);
        }

        /// <summary>
        /// Thin wrapper: read-only check, then set or clear the stick flag in the model's table.
        /// </summary>
        private bool Stick_news(int id, bool stick)
        {
            CheckReadOnly();
            return bllArticle.Stick(slInfo.id, id, stick);
        }

        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Literal litText = (Literal)e.Item.FindControl("litTitle");
            Literal litHasFile = (Literal)e.Item.FindControl("litHasFile");
            DataRowView rowv = (DataRowView)e.Item.DataItem;
            // Static channels link to the generated HTML file and show whether it exists on disk.
            // Dynamic channels link to the model's article_path with the id put into its {0} slot.
            // The title is HTML-encoded in both cases.
            if (clInfo.is_create_static)
            {
                litText.Text = "<a href=\"" + rowv["create_path"].ToString() + rowv["pagename"].ToString() + ".html\" target=\"_blank\">" + HttpUtility.HtmlEncode(rowv["title"].ToString()) + "</a>";
                string filepath = rowv["create_path"].ToString() + rowv["pagename"].ToString() + ".html";
                // rootpath + the relative path gives the physical file to look for.
                if (File.Exists(rootpath + filepath))
                {
                    litHasFile.Text = "<img src=\"../images/file.gif\" align=\"absmiddle\" title=\"已生成文件\" />";
                }
                else
                {
                    litHasFile.Text = "<img src=\"../images/err.gif\" align=\"absmiddle\" title=\"未生成文件\" />";
                }
            }
            else
            {
                litText.Text = "<a href=\"" + string.Format(slInfo.article_path, rowv["id"].ToString()) + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(rowv["title"].ToString()) + "</a>";
                litHasFile.Text = "<img src=\"../images/page_white_go.png\" align=\"absmiddle\" title=\"动态输出\" />";
            }
        }

        protected void ibtnAlldelete_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int infoId;
            int t = 0;
            // Walks the rows bound on this page, reading each id from labId and deleting only the
            // rows whose cbxId is checked. t counts the successful deletes.
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                infoId = Convert.ToInt32(((Label)rptAdmin.Items[i].FindControl("labId")).Text);
                CheckBox cbxId = (CheckBox)rptAdmin.Items[i].FindControl("cbxId");
                if (cbxId.Checked)
                {
                    if (Delete_news(infoId))
                    {
                        t++;
                    }
                }
            }
            // Zero successes, including the case where nothing was checked, shows the failure
            // message.
            if (t == 0)
            {
                ShowMessager("批量删除信息失败！", Custom.Type_Message.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + t + "</b>条信息成功！", Custom.Type_Message.Ok);
            }
        }

        /// <summary>
        /// Same pattern as the batch delete, recommending each checked row.
        /// </summary>
        protected void ibtnCommend_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int infoId;
            int t = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                infoId = Convert.ToInt32(((Label)rptAdmin.Items[i].FindControl("labId")).Text);
                CheckBox cbxId = (CheckBox)rptAdmin.Items[i].FindControl("cbxId");
                if (cbxId.Checked)
                {
                    if (Commend_news(infoId, true))
                    {
                        t++;
                    }
                }
            }
            if (t == 0)
            {
                ShowMessager("批量推荐信息失败！", Custom.Type_Message.Error);
            }
            else
            {
                ShowMessager("批量推荐<b>" + t + "</b>条信息成功！", Custom.Type_Message.Ok);
            }
        }

        /// <summary>
        /// Same pattern as the batch delete, sticking each checked row.
        /// </summary>
        protected void ibtnStick_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int infoId;
            int t = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                infoId = Convert.ToInt32(((Label)rptAdmin.Items[i].FindControl("labId")).Text);
                CheckBox cbxId = (CheckBox)rptAdmin.Items[i].FindControl("cbxId");
                if (cbxId.Checked)
                {
                    if (Stick_news(infoId, true))
                    {
                        t++;
                    }
                }
            }
            if (t == 0)
            {
                ShowMessager("批量置顶信息失败！", Custom.Type_Message.Error);
            }
            else
            {
                ShowMessager("批量置顶<b>" + t + "</b>条信息成功！", Custom.Type_Message.Ok);
            }
        }

        protected void ibtnPublish_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int infoId;
            int t = 0;
            // Batch publishing runs only for static channels; otherwise t stays 0 and the failure
            // message is shown.
            if (clInfo.is_create_static)
            {
                for (int i = 0; i < rptAdmin.Items.Count; i++)
                {
                    infoId = Convert.ToInt32(((Label)rptAdmin.Items[i].FindControl("labId")).Text);
                    CheckBox cbxId = (CheckBox)rptAdmin.Items[i].FindControl("cbxId");
                    if (cbxId.Checked)
                    {
                        if (Publish_news(infoId,true))
                        {
                            t++;
                        }
                    }
                }
            }
            if (t == 0)
            {
                ShowMessager("批量发布信息失败！", Custom.Type_Message.Error);
            }
            else
            {
                ShowMessager("批量发布<b>" + t + "</b>条信息成功！", Custom.Type_Message.Ok);
            }
        }
    }
}
