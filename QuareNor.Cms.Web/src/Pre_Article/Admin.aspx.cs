/*
 * Administers the articles of the signed-in administrator's system model. It lists them in pages
 * of 15, filtered by channel, keyword and extra field conditions. It also deletes, recommends,
 * pins, publishes or unpublishes them, singly through the t query parameter or in bulk from
 * checked repeater rows. Page_Load first loads the model's settings (channel list, static output,
 * zip flag, dynamic path, name), because the menu, the row rendering and publishing all read them.
 * On first load it sets rootpath and the menu, runs any single action, then binds, so the list
 * already shows the result. Deleting and publishing refresh the stored previous/next links, and
 * publishing writes a static HTML file when the channel has a template.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    /// <summary>
    /// 无文件后台模型管理
    /// </summary>
    public partial class Admin : QuareNor.Cms.Page.AdminPager
    {
        private Article bllArticle = new Article();
        /// <summary>
        /// Physical site root; it is set in Page_Load before binding so that rptAdmin_ItemDataBound
        /// can test whether each static file exists.
        /// </summary>
        string rootpath = "";
        /// <summary>
        /// Format string whose {0} receives the article id to build the dynamic link.
        /// </summary>
        string dynArticlePath = ""; 
        private int pageSize = 15;
        private bool isZipFile = false;
        /// <summary>
        /// When true, rows link to generated .html files and their existence is checked; when
        /// false, rows link through dynArticlePath.
        /// </summary>
        protected bool creStatic = false;
        protected string no_list = "";//栏目列表编码
        protected string keyword = "";//查询关健字
        protected string isexact = "";//发布标志
        /// <summary>
        /// Raw page value from the query string, kept as text for the page and parsed in
        /// rptAdmin_bind.
        /// </summary>
        protected string currPageCount = "0";//当前页码
        protected string bindNoList = "";//绑定栏目编码
        protected string artName = "";//模块名

        protected void Page_Load(object sender, EventArgs e)
        {
            //权限验证
            this.CheckPower();

            // Settings come from the signed-in administrator's model, so every query and action
            // below is scoped to adminer.sys_model_id.
            SysModelInfo model = SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id);

            bindNoList = model.channel_no_list;
            creStatic = model.is_create_static;
            isZipFile = model.is_ziphtml;
            dynArticlePath = model.dyn_article_path;
            artName = model.name;

            //初始化获取数据
            if (!IsPostBack)
            {
                // A missing id becomes 0; a non-numeric id makes int.Parse throw before any action
                // runs.
                int id = Request.QueryString["id"]==null ? 0 : int.Parse(Request.QueryString["id"]);
                string action = Request.QueryString["t"]==null ? "" : Request.QueryString["t"];
                no_list = Request.QueryString["no_list"] == null ? "" : Request.QueryString["no_list"].Trim();
               
                rootpath = Server.MapPath("/");
                // The menu is bound after no_list is read just above, because BindData selects
                // that value.
                BindData();
                //按钮操作
                //===============================================
                switch (action)
                {
                    case "delete": Delete_news(id); break;
                    // Each flag is on only when its parameter is exactly "1"; any other value
                    // clears it, e.g. t=stick&stick=0 unpins the article.
                    case "commend": Commend_news(id, Request["commend"] == "1"); break;
                    case "stick": Stick_news(id, Request["stick"] == "1"); break;
                    case "publish": Publish_news(id, Request["publish"] == "1"); break;
                    default: break;
                }
                //===============================================
                //重新数据绑定
                rptAdmin_bind();
            }
        }
        /// <summary>
        /// 绑定rptAdmin列表数据
        /// </summary>
        private void rptAdmin_bind()
        {
            keyword = Request.QueryString["keyword"] == null ? "" : Request.QueryString["keyword"].Trim();
            // isexact defaults to "0"; only "1" is passed to GetList as true.
            isexact = Request.QueryString["isexact"] == null ? "0" : Request.QueryString["isexact"].Trim();
            string where = "";

            string ext_field = Request.QueryString["ext_field"] == null ? "" : Request.QueryString["ext_field"];

            // The pager template carries every filter, URL-encoded, so moving between pages keeps
            // the channel, keyword, exactness and extra field conditions.
            string urlStr = "?no_list=" + HttpUtility.UrlEncode(no_list) + "&keyword=" + HttpUtility.UrlEncode(keyword) + "&isexact=" + HttpUtility.UrlEncode(isexact) + "&page={0}&ext_field=" + HttpUtility.UrlEncode(ext_field);
            currPageCount = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();

            int _currPageCount = int.Parse(currPageCount);
            int allCount = 0;
            int channelId;
            // The channel id is looked up from no_list after FieldFilter; when the lookup yields
            // no number, TryParse leaves channelId at 0.
            int.TryParse(new Channel().GetObjectString("id", " and [no_list]=" + QuareNor.Cms.Custom.SqlHelper.FieldFilter(no_list)), out channelId);
            // GetList receives the page number minus one while Pagination below gets it as parsed,
            // e.g. page=3 passes 2 to GetList and 3 to Pagination; where is empty here, so only
            // the extra field conditions are appended.
            DataTable dtPage = bllArticle.GetList(adminer.sys_model_id, channelId, pageSize, _currPageCount-1, keyword, isexact == "1", "id", where + GetExtFieldSql(ext_field), out allCount);
            //===============================================
            this.litPager.Text = Pager.Pagination(allCount, pageSize, _currPageCount, urlStr, "", true, true);
            rptAdmin.DataSource = dtPage.DefaultView;
            rptAdmin.DataBind();

            // The raw ext_field text is written back so the page keeps the current conditions.
            this.hidExtField.Value = ext_field;
        }


        /// <summary>
        /// Turns an ext_field value such as "price|10|integer|&gt;=,title|ab|string|%" into
        /// appended conditions. Items are split on commas and each item on '|' into key, value,
        /// type and comparison. Items with fewer than four parts are skipped, parts beyond the
        /// fourth are ignored, and empty input gives an empty string.
        /// </summary>
        private string GetExtFieldSql(string extField)
        {
            StringBuilder where = new StringBuilder();

            if (extField != "")
            {
                string[] extFieldArr = extField.Split(',');
                foreach (string item in extFieldArr)
                {
                    string[] extField_arr = item.Split('|');
                    if (extField_arr.Length < 4)
                    {
                        continue;
                    }

                    where.Append(GetExtFieldWhere(extField_arr[0], extField_arr[1], extField_arr[2], extField_arr[3]));
                }
            }
            return where.ToString();
        }

        private string GetExtFieldWhere(string kStr, string vStr, string tStr, string cStr)
        {
            // The key must look like an identifier and the comparison must be % or one or two of <
            // > = !; anything else drops the condition, e.g. a key "a b" or a comparison "<<>"
            // returns empty.
            if (!Regex.IsMatch(kStr, "^[A-Za-z_][A-Za-z0-9_]*$") || !Regex.IsMatch(cStr, "^(%|[<>=!]{1,2})$"))
            {
                return "";
            }
            // Single quotes are doubled before the value is placed between quotes, so ab'c becomes
            // 'ab''c'.
            vStr = vStr.Replace("'", "''");

            switch (tStr)
            {
                case "datetime":
                case "string":
                    // % builds a contains match, so title|ab|string|% gives " and title like
                    // '%ab%'"; any other comparison quotes the value, so name|x|string|= gives "
                    // and name='x'".
                    if (cStr == "%")
                    {
                        return " and " + kStr + " like '%" + vStr + "%'";
                    }
                    return " and " + kStr + cStr + "'" + vStr + "'";
                case "integer":
                case "decimal":
                    decimal number;
                    // Numeric types are added only when the value parses as a decimal, and then
                    // unquoted: price|10|integer|>= gives " and price>=10", while a value like 10a
                    // drops the condition.
                    if (!decimal.TryParse(vStr, out number))
                    {
                        return "";
                    }
                    return " and " + kStr + cStr + vStr;
                default:
                    break;
            }

            // Unknown types add nothing.
            return "";
        }


        /// <summary>
        /// 设置字段搜索
        /// </summary>
        protected string GetFieldSearchCode()
        {
            // Category is created lazily, once, and only if some field has a category list.
            Category bllCategory = null;

            StringBuilder result = new StringBuilder();

            result.Append("<table cellpadding=\"2\" cellspacing=\"5\" width=\"100%\">");

            // One table row per field search entry of this model. Each column gets four inputs
            // named ext_k_, ext_v_, ext_t_ and ext_c_ plus the column name, mirroring the key,
            // value, type and comparison parts that GetExtFieldWhere takes.
            DataTable dt = (new FieldSearch()).GetList(adminer.sys_model_id, "");
            foreach (DataRow dr in dt.Rows)
            {
                string cnoList = dr["category_no_list"].ToString().Trim();

                result.Append("<tr><td valign=\"top\">");
                result.Append("<label for=\"ext_k_" + dr["column"].ToString() + "\" style=\"cursor:hand;\">");
                result.Append("<input id=\"ext_k_" + dr["column"].ToString() + "\" name=\"ext_k_" + dr["column"].ToString() + "\" type=\"checkbox\" />" + dr["title"].ToString());
                result.Append("</label>");
                result.Append("</td><td valign=\"top\">");
                if (cnoList != "")
                {
                    if (bllCategory == null)
                    {
                        bllCategory = new QuareNor.Cms.BLL.Category();
                    }
                    StringBuilder sb = new StringBuilder();
                    // is_sub_category "0" lists the categories of cnoList through GetOrderList;
                    // any other value uses GetSubList.
                    DataTable dtCategory = dr["is_sub_category"].ToString() == "0" ? bllCategory.GetOrderList(cnoList) : bllCategory.GetSubList(cnoList, true);
                    foreach (DataRow drCategory in dtCategory.Rows)
                    {
                        int lenOfCategory = int.Parse(drCategory["no_list_len"].ToString());
                        // The option value is h_value when is_h_value is "1", otherwise the
                        // category's no_list; the option equal to default_value is preselected.
                        string ctNo = drCategory["is_h_value"].ToString() == "1" ? drCategory["h_value"].ToString() : drCategory["no_list"].ToString();
                        string ctName = drCategory["name"].ToString();
                        // Depth indent: no_list_len 3 gives two full-width spaces and then "├ "
                        // before the name; level 1 names are left as they are.
                        ctName = lenOfCategory == 1 ? ctName : Utils.StringOfChar(lenOfCategory - 1, "　") + "├ " + ctName;
                        string selectedStr = ctNo == dr["default_value"].ToString() ? " selected " : "";
                        sb.Append("<option value =\"" + ctNo + "\" " + selectedStr + ">" + ctName + "</option>");
                    }
                    result.Append("<select id=\"ext_v_" + dr["column"].ToString() + "\" name=\"ext_v_" + dr["column"].ToString() + "\" style=\"width:110px;\">"+ sb.ToString() +"</select>");
                }
                else
                {
                    // Fields without a category list get a text box prefilled with default_value.
                    result.Append("<input id=\"ext_v_" + dr["column"].ToString() + "\" name=\"ext_v_" + dr["column"].ToString() + "\" type=\"text\" style=\"width:110px;\" value=\"" + dr["default_value"].ToString() + "\" />");
                }
                result.Append("<input id=\"ext_t_" + dr["column"].ToString() + "\" name=\"ext_t_" + dr["column"].ToString() + "\" type=\"hidden\" value=\"" + dr["type"].ToString() + "\" />");
                result.Append("<input id=\"ext_c_" + dr["column"].ToString() + "\" name=\"ext_c_" + dr["column"].ToString() + "\" type=\"hidden\" value=\"" + dr["symbol"].ToString() + "\" />");
                result.Append("<br />");
                // Gray hint below the value showing the type text and the comparison text.
                result.Append("<span style=\"color:Gray\">"+ dr["type_text"].ToString()+","+ dr["symbol_text"].ToString()+"</span>");
                result.Append("</td></tr>");
            }
            result.Append("</table>");

            return result.ToString();
        }
        /// <summary>
        /// 绑定页面菜单
        /// </summary>
        void BindData()
        {
            // Only channels in the model's channel list are offered.
            DataTable dt = (new Channel()).GetMenuList(bindNoList);

            ddlMenu.Items.Clear();
            ddlMenu.Items.Add(new ListItem("所有栏目", ""));
            foreach (DataRow dr in dt.Rows)
            {
                int len = int.Parse(dr["no_list_len"].ToString());
                string title = dr["title"].ToString();
                string no_list = dr["no_list"].ToString();
                string has_show_templet = dr["has_show_templet"].ToString();
                // Same indent rule as the categories: len 2 gives one full-width space followed by
                // "├ ".
                if (len != 1)
                {
                    title = "├ " + title;
                    title = Utils.StringOfChar(len - 1, "　") + title;
                }
                ListItem li = new ListItem(title, no_list);
                if (creStatic)
                {
                    // With static output on, channels whose has_show_templet is not "1" are shaded
                    // gray.
                    if (has_show_templet != "1")
                    {
                        li.Attributes.Add("style", "background-color:#ccc;");
                    }
                }
                ddlMenu.Items.Add(li);
            }
            // Selects the channel from the query string; the empty value selects the all-channels
            // entry.
            ddlMenu.SelectedValue = no_list;
        }
        /// <summary>
        /// 删除单条数据
        /// </summary>
        private bool Delete_news(int id)
        {
            this.CheckReadOnly();

            DataRow dr = bllArticle.GetDataRow(adminer.sys_model_id, id);
            // Returns false when the article is not found in this model.
            if (dr != null)
            {
                //生成上一篇，下一篇的HTML Start ==============================
                ArticleInfo model = new ArticleInfo();
                model.id = id;

                // Before deleting, the previous and next article links are rendered from id,
                // create_path, pagename and title into the format's {0} to {3}. 没有了 is stored when
                // there is no neighbour, and both values go to UpdateData on a model holding only
                // this id and the two ext fields.
                string prevpage = bllArticle.GetPrevFormat(adminer.sys_model_id, int.Parse(dr["channel_id"].ToString()), id, "id,create_path,pagename,title", "<a id=\"pntPrevious{0}\" href=\"{1}{2}.html\">{3}</a>");
                model.SetExtField("prevpage", "string", prevpage == "" ? "没有了" : prevpage);

                string nextPage = bllArticle.GetNextFormat(adminer.sys_model_id, int.Parse(dr["channel_id"].ToString()), id, "id,create_path,pagename,title", "<a id=\"pntNext{0}\" href=\"{1}{2}.html\">{3}</a>");
                model.SetExtField("nextpage", "string", nextPage == "" ? "没有了" : nextPage);

                // The delete runs only if that update succeeds; otherwise the method returns false
                // and the article stays.
                if (bllArticle.UpdateData(adminer.sys_model_id, model))
                {
                    // isToDay compares only the calendar day of addtime with the server's current
                    // day, both formatted as yyyyMMdd.
                    bool isToDay = DateTime.Now.ToString("yyyyMMdd") == Convert.ToDateTime(dr["addtime"]).ToString("yyyyMMdd");
                    return bllArticle.Delete(adminer.sys_model_id, int.Parse(dr["channel_id"].ToString()), model.id, isToDay);
                }
                else
                {
                    return false;
                }
                //生成上一篇，下一篇的HTML End ================================
            }
            else
            {
                return false;
            }
            
        }
        /// <summary>
        /// 单条发布数据
        /// </summary>
        private bool Publish_news(int id, bool isPublish)
        {
            this.CheckReadOnly();

            bool r = true;
            // The row is read first because channel_id, create_path and pagename drive both the
            // template lookup and the file path.
            DataRow dr = bllArticle.GetDataRow(adminer.sys_model_id, id);
            if (isPublish)
            {
                if (bllArticle.Publish(adminer.sys_model_id, id, true))
                {
                    //生成HTML Start ==============================
                    TempletInfo tm = (new Templet()).GetTempletInfo(adminer.sys_model_id + "-" + dr["channel_id"].ToString());
                    if (tm != null)
                    {
                        // FileBuilder takes the article's stored path and page name, the file path
                        // and extension from the template, and the model's zip setting.
                        QuareNor.Cms.Utility.FileBuilder fb = new QuareNor.Cms.Utility.FileBuilder();
                        fb.SysModelId = adminer.sys_model_id;
                        fb.ChannelId = Int32.Parse(dr["channel_id"].ToString());
                        fb.IdValue = id;
                        fb.FileCreatePath = dr["create_path"].ToString();
                        fb.FilePath = tm.file_path;
                        fb.FileName = dr["pagename"].ToString();
                        fb.FileExtName = tm.file_ext_name;
                        fb.IsZipFile = isZipFile;
                        
                        //生成上一篇，下一篇的HTML Start ==============================
                        ArticleInfo model = new ArticleInfo();
                        model.id = id;

                        string prevpage = bllArticle.GetPrevFormat(adminer.sys_model_id, int.Parse(dr["channel_id"].ToString()), id, "id,create_path,pagename,title", "<a id=\"pntPrevious{0}\" href=\"{1}{2}.html\">{3}</a>");
                        model.SetExtField("prevpage", "string", prevpage == "" ? "没有了" : prevpage);

                        string nextPage = bllArticle.GetNextFormat(adminer.sys_model_id, int.Parse(dr["channel_id"].ToString()), id, "id,create_path,pagename,title", "<a id=\"pntNext{0}\" href=\"{1}{2}.html\">{3}</a>");
                        model.SetExtField("nextpage", "string", nextPage == "" ? "没有了" : nextPage);

                        // The static file is built only after the refreshed prev/next links are
                        // saved; a failed update marks the result false and skips the file.
                        if (bllArticle.UpdateData(adminer.sys_model_id, model))
                        {
                            string fileName = QuareNor.Cms.Page.PageBuilder.CreateStatic(fb, 3);
                            if (fileName != "")
                            {
                                r = false;
                            }

                            //生成上一篇，下一篇的HTML End ================================
                        }
                        else
                        {
                            r = false;
                        }
                    }
                    //生成HTML End ================================
                }
            }
            else
            {
                if (bllArticle.Publish(adminer.sys_model_id, id, false))
                {
                    //删除HTML Start ==============================
                    string tmpFile = Server.MapPath(dr["create_path"].ToString() + dr["pagename"].ToString() + ".html");

                    if (File.Exists(tmpFile) == true)
                    {
                        File.Delete(tmpFile);
                    }
                    //删除HTML End ================================
                }
                else
                {
                    r = false;
                }
            }

            return r;
        }
        /// <summary>
        /// 单条推荐数据
        /// </summary>
        private bool Commend_news(int id, bool commend)
        {
            this.CheckReadOnly();

            // The result is whatever Commend returns; the batch handler counts only true results.
            return bllArticle.Commend(adminer.sys_model_id, id, commend);
        }
        /// <summary>
        /// 单条推顶数据
        /// </summary>
        private bool Stick_news(int id, bool stick)
        {
            this.CheckReadOnly();
            
            return bllArticle.Stick(adminer.sys_model_id, id, stick);
        }

        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Literal titleLiter = (Literal)e.Item.FindControl("litTitle");
            Literal fileLiter = (Literal)e.Item.FindControl("litHasFile");

            System.Data.DataRowView dr = (System.Data.DataRowView)e.Item.DataItem;
            //HTML输出模板
            if (creStatic)
            {
                // Static mode links to create_path + pagename + .html, with the title
                // HTML-encoded.
                titleLiter.Text = "<a href=\"" + dr["create_path"].ToString() + dr["pagename"].ToString() + ".html\" target=\"_blank\">" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</a>";

                string fileName = dr["create_path"].ToString() + dr["pagename"].ToString() + ".html";
                // File existence is checked under rootpath, which Page_Load sets before binding.
                if (System.IO.File.Exists(rootpath + fileName))
                {
                    fileLiter.Text = "<img src=\"../images/file.gif\" align=\"absmiddle\" title=\"已生成文件\" />";
                }
                else
                {
                    fileLiter.Text = "<img src=\"../images/err.gif\" align=\"absmiddle\" title=\"未生成文件\" />";
                }
            }
            //动态输出模板
            else
            {
                // Dynamic mode fills {0} of dynArticlePath with the id, e.g. a path of
                // "/show.aspx?id={0}" and id 42 give "/show.aspx?id=42".
                titleLiter.Text = "<a href=\"" + string.Format(dynArticlePath, dr["id"].ToString()) + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</a>";
                fileLiter.Text = "<img src=\"../images/page_white_go.png\" align=\"absmiddle\" title=\"动态输出\" />";
            }
        }

        protected void ibtnAlldelete_Click(object sender, ImageClickEventArgs e)
        {
            this.CheckReadOnly();

            int okCount = 0;

            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // Ids are read from each row's labId label before its checkbox, so every row's
                // label must hold an integer.
                int id = Convert.ToInt32((rptAdmin.Items[i].FindControl("labId") as Label).Text);
                CheckBox cb = ((CheckBox)(rptAdmin.Items[i].FindControl("cbxId")));
                if (cb.Checked)
                {
                    // Only deletes that return true count toward the success message; zero
                    // successes is reported as a failure.
                    if (Delete_news(id))
                    {
                        okCount++;
                    }
                }
            }
            if (okCount == 0)
            {
                this.ShowMessager("批量删除信息失败！", QuareNor.Cms.Custom.MessageType.Error);
            }
            else
            {
                this.ShowMessager("批量删除<b>" + okCount + "</b>条信息成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }
        }

        protected void ibtnCommend_Click(object sender, ImageClickEventArgs e)
        {
            this.CheckReadOnly();

            int okCount = 0;

            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                int id = Convert.ToInt32((rptAdmin.Items[i].FindControl("labId") as Label).Text);
                CheckBox cb = ((CheckBox)(rptAdmin.Items[i].FindControl("cbxId")));
                if (cb.Checked)
                {
                    // The batch action always sets the recommend flag on; clearing it goes through
                    // the single t=commend link.
                    if (Commend_news(id, true))
                    {
                        okCount++;
                    }
                }
            }
            if (okCount == 0)
            {
                this.ShowMessager("批量推荐信息失败！", QuareNor.Cms.Custom.MessageType.Error);
            }
            else
            {
                this.ShowMessager("批量推荐<b>" + okCount + "</b>条信息成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }
        }

        protected void ibtnStick_Click(object sender, ImageClickEventArgs e)
        {
            this.CheckReadOnly();

            int okCount = 0;

            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                int id = Convert.ToInt32((rptAdmin.Items[i].FindControl("labId") as Label).Text);
                CheckBox cb = ((CheckBox)(rptAdmin.Items[i].FindControl("cbxId")));
                if (cb.Checked)
                {
                    // Batch pinning likewise only pins; unpinning goes through t=stick with stick
                    // other than "1".
                    if (Stick_news(id, true))
                    {
                        okCount++;
                    }
                }
            }
            if (okCount == 0)
            {
                this.ShowMessager("批量置顶信息失败！", QuareNor.Cms.Custom.MessageType.Error);
            }
            else
            {
                this.ShowMessager("批量置顶<b>" + okCount + "</b>条信息成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }
        }

        protected void ibtnPublish_Click(object sender, ImageClickEventArgs e)
        {
            this.CheckReadOnly();

            int okCount = 0;

            //生成HTML静态文件 =============================
            SysModelInfo model = SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id);
            // Nothing is published when the model cannot be found, which ends in the failure
            // message.
            if (model != null)
            {
                QuareNor.Cms.Utility.FileBuilder fb = new QuareNor.Cms.Utility.FileBuilder();
                fb.SysModelId = model.id;

                for (int i = 0; i < rptAdmin.Items.Count; i++)
                {
                    int id = Convert.ToInt32((rptAdmin.Items[i].FindControl("labId") as Label).Text);
                    CheckBox cb = ((CheckBox)(rptAdmin.Items[i].FindControl("cbxId")));
                    if (cb.Checked)
                    {
                        // Each checked row goes through Publish_news with publishing on, so the
                        // template lookup and file generation happen per article.
                        if (Publish_news(id, true))
                        {
                            okCount++;
                        }
                    }
                }
            }
            //================================
            if (okCount == 0)
            {
                this.ShowMessager("批量发布信息失败！", QuareNor.Cms.Custom.MessageType.Error);
            }
            else
            {
                this.ShowMessager("批量发布<b>" + okCount + "</b>条信息成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }
        }
    }
}
