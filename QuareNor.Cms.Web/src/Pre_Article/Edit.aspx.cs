/*
 * Shows an admin form for editing one article record and saves it back, optionally publishing or
 * removing the article's static page. Page_Load runs on every request. It reads the id and cid
 * query values, loads the channel (clInfo) and its model (slInfo), and sends single-page channels
 * to the channel editor. Only on the first request does it call BindData, which fills the channel
 * menu and the standard fields and writes the model's extension fields as raw HTML controls named
 * "ef_{column}_{type}". btnSave_Click depends on clInfo and slInfo from Page_Load and reads those
 * "ef_" form keys back into the article. It fills the template, page-name and prev/next values,
 * updates the record, and then generates or deletes the static file.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public partial class Edit : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// Marker placed after the dash in each channel menu value ("12-bindtag" against
        /// "12-null"); btnSave_Click compares the part after the dash with it to decide whether
        /// publishing can build a static page.
        /// </summary>
        private const string bindtag = "bindtag";

        /// <summary>
        /// 信息编号
        /// </summary>
        private int infoId = 0;

        #region 业务逻辑类
        /// <summary>
        /// Business objects used by this page; bllCategory is only needed for "dropdownlist"
        /// extension fields.
        /// </summary>
        private Category bllCategory = new Category();
        private Field bllField = new Field();
        private Article bllArticle = new Article();
        private Channel bllChannel = new Channel();
        private SysModel bllSysModel = new SysModel();
        #endregion

        /// <summary>
        /// Holds the record's "contents" column and is set only in BindData; being protected, it
        /// can be reached from the page markup.
        /// </summary>
        protected string artContent = "";
        /// <summary>
        /// Comes from the cid query value; int.TryParse leaves it 0 when cid is missing or not a
        /// number.
        /// </summary>
        protected int channelId = 0;
        /// <summary>
        /// Loaded in Page_Load on every request, postbacks included, because btnSave_Click reads
        /// is_create_static and is_ziphtml from it.
        /// </summary>
        protected ChannelInfo clInfo = null;
        /// <summary>
        /// The channel's model; its id is passed as the first argument to every article and field
        /// lookup on this page.
        /// </summary>
        protected SysModelInfo slInfo = null;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //检查是否有编辑新闻的权限，如果没有，则不能进入编辑新闻页面
            CheckPower();
            //取得要修改的信息编号与栏目编号
            int.TryParse(Request.QueryString["id"], out infoId);
            // infoId is parsed here only for BindData; btnSave_Click parses id again with
            // int.Parse.
            int.TryParse(Request.QueryString["cid"], out channelId);
            // Loaded before the IsPostBack check so that save requests also have the channel.
            clInfo = bllChannel.GetChannelInfo(channelId);
            //如果这个栏目是单网页栏目，则返回到栏目管理中 
            if (clInfo.is_single)
            {
                // Single-page channels are edited through the channel editor instead; the return
                // stops the rest of the load.
                Response.Redirect("../Channel/Update.aspx?id=" + channelId);
                return;
            }
            // The model id is looked up from the channel id through the static
            // Channel.GetSysModelId.
            slInfo = bllSysModel.GetSysModelInfo(QuareNor.Cms.BLL.Channel.GetSysModelId(channelId));
            //在第一次打开页面时
            if (!Page.IsPostBack)
            {
                //取得来源网址
                if (hidReferrer.Value.Trim() == "")
                {
                    // The referrer is recorded only on the first request and only while the hidden
                    // field is still empty, so later requests do not overwrite it.
                    Uri url = Request.UrlReferrer;
                    if (url != null)
                    {
                        this.hidReferrer.Value = url.ToString();
                    }
                }
                // Binding only on the first request keeps a postback from replacing the user's
                // edits with the stored values before btnSave_Click reads them.
                BindData();
            }
        }

        /// <summary>
        /// Loads the record for slInfo.id and infoId and fills the controls. It then builds an HTML
        /// table row for each field of the model and puts the result into litExtend.
        /// </summary>
        private void BindData()
        {
            // The returned row is later indexed by each field's "column" name, so it must carry
            // the model's extension columns as well as the base ones.
            System.Data.DataRow rowValue = new Article().GetDataRow(slInfo.id, infoId);
            //如果记录不存在，则返回错误信息
            if (rowValue == null)
            {
                // When the record is missing, the menu and extension fields are left unbound.
                ShowMessager("编号" + infoId + "的记录不存在！", Type_Message.Unknown);
                return;
            }

            //绑定栏目列表菜单
            System.Data.DataTable dataTable = this.bllChannel.GetMenuList("");
            this.ddlMenu.Items.Clear();
            this.ddlMenu.Items.Add(new ListItem("请选择栏目", ""));
            foreach (DataRow Row in dataTable.Rows)
            {
                // no_list_len is the channel's depth in the tree. Depth 1 shows the plain title.
                // Depth 3 adds "├ " and puts StringOfChar(2, full-width space) in front of it.
                int itemLen = int.Parse(Row["no_list_len"].ToString());
                string itemId = Row["id"].ToString();
                string itemTitle = Row["title"].ToString();
                var itemHasTemplet = Row["has_show_templet"].ToString();

                itemTitle = itemLen == 1 ? itemTitle : "├ " + itemTitle;
                itemTitle = QuareNor.Common.Utils.StringOfChar(itemLen - 1, "　") + itemTitle;

                // The value has the form "id-bindtag" or "id-null". Only a has_show_templet of
                // exactly "0" gives "null", and btnSave_Click splits the value on '-'.
                var itemValue = itemId + "-" + (itemHasTemplet == "0" ? "null" : bindtag);

                ListItem item = new ListItem(itemTitle, itemValue);
                if (Row["is_create_static"].ToString() == "1")
                {
                    //静态栏目，没有绑定模板的则添加背景色
                    if (itemHasTemplet != "1")
                    {
                        // Static channels that have no template get a light grey background.
                        item.Attributes.Add("style", "background-color:#F0F0F0;");
                    }
                }
                //装载完菜单后，将当前信息的栏目设置为被选择。
                if (rowValue["channel_id"].ToString() == Row["id"].ToString())
                {
                    // Preselects the channel the record currently belongs to.
                    item.Selected = true;
                }
                //不相同模型的栏目不能被选择。
                if (slInfo.id.ToString() != Row["sys_model_id"].ToString())
                {
                    // Channels of another model are disabled, because the save writes with this
                    // record's slInfo.id.
                    item.Attributes.Add("disabled", "disabled");
                }
                // Single-page channels are greyed and disabled whatever model they use.
                if (Row["is_single"].ToString() == "1")
                {
                    item.Attributes.Add("style", "background-color:#BEBEBE;");
                    item.Attributes.Add("disabled", "disabled");
                }
                this.ddlMenu.Items.Add(item);
            }

            //绑定扩展数据            
            this.txttitle.Text = rowValue["title"].ToString();
            this.commend.Checked = Convert.ToBoolean(rowValue["commend"]);
            this.stick.Checked = Convert.ToBoolean(rowValue["stick"]);
            this.publish.Checked = Convert.ToBoolean(rowValue["publish"]);
            // The label tells the user that publishing a static channel also generates its page.
            this.publish.Text = clInfo.is_create_static ? "发布(生成)" : "发布";
            this.hidClsno.Value = rowValue["no"].ToString();
            this.artContent = rowValue["contents"].ToString();
            //绑定模板选择数据            
            this.txtTempletPath.Text = rowValue["templetfile"].ToString();
            // Double-clicking the template box calls the client function showTemplet.
            this.txtTempletPath.Attributes.Add("ondblclick", "showTemplet();");

            //获取创建此模型下的所有字段
            DataTable fieldTable = bllField.GetList(slInfo.id, "");
            // When the model has no fields, litExtend is not set.
            if (fieldTable.Rows.Count > 0)
            {
                //生成HTML
                StringBuilder sbuilder = new StringBuilder();
                // Row template: {0} is the row's id and other attributes, {1} the field label, {2}
                // the control HTML.
                string trHtml = "<tr{0}><td align=\"right\" nowrap=\"nowrap\" bgcolor=\"#F4FBFF\">{1}： &nbsp;</td><td bgcolor=\"#F4FBFF\">{2}</td><td align=\"center\" nowrap=\"nowrap\" bgcolor=\"#F4FBFF\">&nbsp;</td></tr>";
                foreach (DataRow dr in fieldTable.Rows)
                {
                    string trContent = "";
                    string styleWidth = "";
                    string styleHeight = "";
                    // html_depth has the form "width*height". "300*80" gives " width:300px;
                    // height:80px;", "300" gives only the width, and "*80" only the height.
                    string htmlDepth = dr["html_depth"].ToString();
                    // btnSave_Click splits this id back up. For "ef_sub_title_varchar" the name is
                    // the text between the first and last underscore ("sub_title") and the type is
                    // the text after the last one ("varchar").
                    string ctlId = "ef_" + dr["column"].ToString() + "_" + dr["column_type"].ToString();
                    //取得字段的值
                    string ctlValue = rowValue[dr["column"].ToString()].ToString();
                    // An empty stored value falls back to the field's default_value.
                    ctlValue = ctlValue == "" ? dr["default_value"].ToString() : ctlValue;
                    // The encoded copy goes into attributes and textareas; the raw ctlValue is
                    // kept for comparing against option, radio and checkbox values.
                    string ctlHtml = HttpUtility.HtmlEncode(ctlValue);
                    //设置控件的长度
                    if (htmlDepth != "")
                    {
                        var tmpHtmlDepth = htmlDepth.Split('*');
                        styleWidth = tmpHtmlDepth[0] == "" ? "" : " width:" + tmpHtmlDepth[0] + "px;";
                        styleHeight = tmpHtmlDepth.Length <= 1 ? "" : tmpHtmlDepth[1] == "" ? "" : " height:" + tmpHtmlDepth[1] + "px;";
                    }

                    // An html_type that matches no case below produces no row at all.
                    switch (dr["html_type"].ToString())
                    {
                        case "hidden":
                            // A hidden field still gets a table row, but with display:none, so it
                            // posts back under its "ef_" name.
                            trContent = "<input id=\"" + ctlId + "\" name=\"" + ctlId + "\" type=\"hidden\"  value='" + ctlHtml + "' />"
                                + " <span class=\"tipmsg\">" + dr["message"].ToString() + "</span>";
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\" style=\"display:none;\"", dr["title"].ToString(), trContent));
                            break;
                        case "text":
                            trContent = "<input id=\"" + ctlId + "\" name=\"" + ctlId + "\" class=\"input\" type=\"text\"  style=\"" + styleWidth + styleHeight + "\" value=\"" + ctlHtml + "\" />"
                                + " <span class=\"tipmsg\">" + dr["message"].ToString() + "</span>";
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"", dr["title"].ToString(), trContent));
                            break;
                        case "textarea":
                            trContent = "<textarea id=\"" + ctlId + "\" name=\"" + ctlId + "\" class=\"input\" style=\"" + styleWidth + styleHeight + "\" >" + ctlHtml + "</textarea>"
                                + " <span class=\"tipmsg\">" + dr["message"].ToString() + "</span>";
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"", dr["title"].ToString(), trContent));
                            break;
                        case "dropdownlist":
                            StringBuilder dropOption = new StringBuilder();
                            // When is_sub_category is "0", the list comes from GetOrderList of
                            // category_no_list; otherwise it comes from
                            // GetSubList(category_no_list, true).
                            DataTable caTable = dr["is_sub_category"].ToString() == "0" ? bllCategory.GetOrderList(dr["category_no_list"].ToString()) : bllCategory.GetSubList(dr["category_no_list"].ToString(), true);
                            foreach (DataRow drca in caTable.Rows)
                            {
                                int itemLen = int.Parse(drca["no_list_len"].ToString());
                                // The option value is h_value when is_h_value is "1" and no_list
                                // otherwise. The option is selected when that value equals the raw
                                // stored value.
                                string itemValue = drca["is_h_value"].ToString() == "1" ? drca["h_value"].ToString() : drca["no_list"].ToString();
                                string itemText = drca["name"].ToString();
                                itemText = itemLen == 1 ? itemText : "├ " + itemText;
                                itemText = QuareNor.Common.Utils.StringOfChar(itemLen - 1, "　") + itemText;
                                //设置被选中
                                string itemSelect = "";
                                if (itemValue == ctlValue)
                                {
                                    itemSelect = " selected ";
                                }
                                dropOption.Append("<option value =\"" + itemValue + "\" " + itemSelect + ">" + itemText + "</option>");
                            }
                            trContent = "<select id=\"" + ctlId + "\" name=\"" + ctlId + "\" style=\"" + styleWidth + styleHeight + "\" >" + dropOption.ToString() + "</select>"
                                + " <span class=\"tipmsg\">" + dr["message"].ToString() + "</span>";
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"", dr["title"].ToString(), trContent));
                            break;
                        case "editer":
                            //编辑器
                            StringBuilder otherScript = new StringBuilder();
                            // The textarea is posted under the "ef_" id. The script after it
                            // creates a FCKeditor object named "oFCK"+ctlId that replaces the
                            // textarea.
                            otherScript.AppendLine("<textarea id=\"" + ctlId + "\" class=\"input\" name=\"" + ctlId + "\">" + ctlHtml + "</textarea>");
                            otherScript.AppendLine("<script type=\"text/javascript\">");
                            otherScript.AppendLine("var oFCK" + ctlId + " = new FCKeditor(\"" + ctlId + "\"); ");
                            otherScript.AppendLine("oFCK" + ctlId + ".BasePath = \"/Tools/Editer/fck/\"; ");
                            // Unlike the inputs, the editor gets its width and height from
                            // html_depth as bare numbers, without "px".
                            if (htmlDepth != "")
                            {
                                var tmpHtmlDepth = htmlDepth.Split('*');
                                if (tmpHtmlDepth[0] != "")
                                {
                                    otherScript.AppendLine("oFCK" + ctlId + ".Width = " + tmpHtmlDepth[0] + "; ");
                                }
                                if (tmpHtmlDepth.Length > 1 && tmpHtmlDepth[1] != "")
                                {
                                    otherScript.AppendLine("oFCK" + ctlId + ".Height = " + tmpHtmlDepth[1] + "; ");
                                }
                            }
                            otherScript.AppendLine("oFCK" + ctlId + ".ToolbarSet = \"CustomSimple\";  ");
                            otherScript.AppendLine("oFCK" + ctlId + ".ReplaceTextarea();");
                            otherScript.AppendLine("</script>");
                            otherScript.AppendLine("<br /><span class=\"tipmsg\">" + dr["message"].ToString() + "</span>");
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"", dr["title"].ToString(), otherScript.ToString()));
                            break;
                        case "datetime":
                            //需要时间控件
                            trContent = "<input id=\"" + ctlId + "\" name=\"" + ctlId + "\" class=\"input\"  type=\"text\"  onclick=\"return Calendar('" + "ef_" + dr["column"].ToString() + "_" + dr["column_type"].ToString() + "');\" style=\"" + styleWidth + styleHeight + "\" value=\"" + ctlHtml + "\" />"
                                + " <span class=\"tipmsg\">" + dr["message"].ToString() + "</span>";
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"", dr["title"].ToString(), trContent));
                            break;
                        case "file":
                            // The text input holds the stored path and is what gets saved. The
                            // file input calls FileUpload with the id and title, next to spans
                            // named "out" and "bar" plus the id. The message is added only when it
                            // is non-empty.
                            trContent = "<input id=\"" + ctlId + "\" name=\"" + ctlId + "\" type=\"text\" class=\"input left\"  style=\"" + styleWidth + styleHeight + "\" value=\"" + ctlHtml + "\" />"
                                + "<span class=\"left\">&nbsp;&nbsp;</span><span class=\"file left\" id=\"out" + ctlId + "\"><input id=\"file" + ctlId + "\" name=\"file" + ctlId + "\" type=\"file\" onchange=\"FileUpload('" + ctlId + "','" + dr["title"].ToString() + "')\" /></span>"
                                + "<span class=\"left\">&nbsp;&nbsp;</span><span class=\"left\" id=\"bar" + ctlId + "\"></span>"
                                + (dr["message"].ToString() == "" ? "" : "<br /><span class=\"tipmsg left\">" + dr["message"].ToString() + "</span>");
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"", dr["title"].ToString(), trContent));
                            break;

                        case "image":
                            //需要编辑器
                            trContent = "<input id=\"" + ctlId + "\" name=\"" + ctlId + "\" class=\"input left\" type=\"text\" style=\"" + styleWidth + styleHeight + "\" value=\"" + ctlHtml + "\" onmouseover=\"TipImage('" + ctlId + "',true);\" onmouseout=\"TipImage('" + ctlId + "',false);\" />"
                                + "<span class=\"left\">&nbsp;&nbsp;</span><span class=\"fimage left\" onclick=\"PopitImage('" + ctlId + "','" + dr["title"].ToString() + "');\">添加图片</span>"
                                + "<div style=\"position:relative;\"><div id=\"tip" + ctlId + "\" class=\"m_tooltip\" ></div></div>"
                                + (dr["message"].ToString() == "" ? "" : "<span class=\"itipmsg left\">" + dr["message"].ToString() + "</span><br />");
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"  class=\"trative\"", dr["title"].ToString(), trContent));
                            break;
                        case "map":
                            //需要编辑器
                            trContent = "<input id=\"" + ctlId + "\" name=\"" + ctlId + "\" class=\"input left\" type=\"text\" style=\"" + styleWidth + styleHeight + "\" value=\"" + ctlHtml + "\" />"
                                + "<span class=\"left\">&nbsp;&nbsp;</span><span class=\"fmap\" onclick=\"PopitMap('" + ctlId + "','" + dr["title"].ToString() + "');\">标记地图</span>"
                                + "<div id=\"tip" + ctlId + "\" class=\"m_tooltip\" ></div>"
                                + (dr["message"].ToString() == "" ? "" : "<span class=\"itipmsg left\">" + dr["message"].ToString() + "</span><br />");
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"  class=\"trative\"", dr["title"].ToString(), trContent));
                            break;
                        case "piclist":

                            // The stored value is a comma-separated list of image URLs. "a.jpg,
                            // ,b.jpg" renders two thumbnails, because blank items are skipped
                            // after trimming.
                            var ctlArry = ctlValue.Split(',');

                            StringBuilder ctlStr = new StringBuilder();
                            foreach (var item in ctlArry)
                            {
                                var cvtmp = item.Trim();
                                if (cvtmp != "")
                                {
                                    // Each thumbnail has a delete link that calls DelImage with
                                    // the field id and carries its URL in imgsrc.
                                    ctlStr.Append("<li><img src='" + HttpUtility.HtmlEncode(cvtmp) + @"' width='100' height='100' border='1px' />"
                                        + @"<a href='javascript:void();' onclick=""DelImage('" + ctlId + @"',this);"" imgsrc='"
                                        + HttpUtility.HtmlEncode(cvtmp) + "'>删除图片</a></li>");
                                }
                            }

                            // Only the hidden input carries the "ef_" name, so it holds the value
                            // that is saved; the list beside it is display only.
                            trContent = "<div class=\"pic-list\"><input id=\""
                                + ctlId + "\" name=\"" + ctlId +
                                "\" class=\"input left\" type=\"hidden\" style=\""
                                + styleWidth + styleHeight + "\" value=\"" + ctlHtml +
                                "\" />" +
                                "<span><img src=\"../images/piclist.png\" onclick=\"SetImage('" + ctlId + "')\" /></span><ul id=\"ul"
                                + ctlId + "\">" + ctlStr.ToString() + "</ul></div> <br /><span class=\"tipmsg\">" + dr["message"].ToString() + "</span>";
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"  class=\"trative\"", dr["title"].ToString(), trContent));

                            break;

                        case "radio":
                            StringBuilder HtmlRadiobox = new StringBuilder();
                            // Each list_value entry is either "label=>value" or a bare text used
                            // as both. "是=>1" shows "是" and posts 1. Blank entries are skipped.
                            string[] Radiolist = dr["list_value"].ToString().Split(',');
                            int radioIndex = 0;

                            for (int i = 0; i < Radiolist.Length; i++)
                            {
                                var tmpli = Radiolist[i].Trim();
                                if (tmpli == "")
                                {
                                    continue;
                                }
                                int itemIndex = tmpli.IndexOf("=>");
                                var itemValue = itemIndex < 0 ? tmpli : tmpli.Substring(itemIndex + 2);
                                //设置被选中
                                string itemSelect = ctlValue == itemValue ? " checked=\"checked\" " : "";

                                // radioIndex counts only rendered buttons, so the ids stay
                                // consecutive after skipped entries. Every button shares the "ef_"
                                // name, so the checked one is posted directly.
                                HtmlRadiobox.Append("<input id=\"" + "rad" + ctlId + radioIndex + "\" name=\"" + ctlId +
                                                    "\" type=\"radio\" " + "value=\"" + itemValue + "\" " + itemSelect + " />");
                                HtmlRadiobox.Append("<label for=\"rad" + ctlId + radioIndex + "\">"
                                                    + (itemIndex < 0 ? tmpli : tmpli.Substring(0, itemIndex)) + " </label>");
                                radioIndex++;
                            }
                            trContent = HtmlRadiobox.ToString() + " <span class=\"tipmsg\">" + dr["message"].ToString() + "</span>";
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"", dr["title"].ToString(), trContent));
                            break;

                        case "checkbox":
                            StringBuilder HtmlCheckbox = new StringBuilder();
                            // Entries are parsed the same way as for radio buttons.
                            string[] listchk = dr["list_value"].ToString().Split(',');
                            int checkIndex = 0;
                            for (int i = 0; i < listchk.Length; i++)
                            {
                                var tmpli = listchk[i].Trim();
                                if (tmpli == "")
                                {
                                    continue;
                                }
                                int itemIndex = tmpli.IndexOf("=>");
                                var itemValue = itemIndex < 0 ? tmpli : tmpli.Substring(itemIndex + 2);

                                //设置被选中
                                string itemSelect = ("," + ctlValue + ",").Contains("," + itemValue + ",") ? " checked=\"checked\" " : "";

                                // The checkboxes are named "che…", not "ef_…", so btnSave_Click
                                // never reads them. It saves only the hidden "ef_" input, and
                                // SetCbxList is called with that input's id on each click.
                                HtmlCheckbox.Append("<input id=\"" + "che" + ctlId + checkIndex +
                                                    "\" name=\"che" + ctlId + checkIndex + "\" type=\"checkbox\" " +
                                                    "onclick=\"SetCbxList('" + ctlId + "');\" " +
                                                    "value=\"" + itemValue + "\" " + itemSelect + " />");
                                HtmlCheckbox.Append("<label for=\"che" + ctlId + checkIndex + "\">"
                                                    + (itemIndex < 0 ? tmpli : tmpli.Substring(0, itemIndex)) + " </label>");
                                checkIndex++;
                            }
                            trContent = "<input id=\"" + ctlId + "\" name=\"" + ctlId + "\" type=\"hidden\"  value='" + ctlHtml + "' />"
                                + "<div id=\"div" + ctlId + "\">" + HtmlCheckbox.ToString() + "</div> <span class=\"tipmsg\">" + dr["message"].ToString() + "</span>";
                            sbuilder.Append(string.Format(trHtml, " id=\"tr" + ctlId + "\"", dr["title"].ToString(), trContent));
                            break;

                    }
                }
                // All generated rows are written out at once through the literal.
                litExtend.Text = sbuilder.ToString();
            }
        }

        /// <summary>
        /// Reloads the article and overwrites its fields from the form and the posted "ef_" values.
        /// It fills template, page-name and prev/next values, then updates the record. Static files
        /// are handled only after a successful update.
        /// </summary>
        protected void btnSave_Click(object sender, ImageClickEventArgs e)
        {
            //判断是否是只读演示用户
            CheckReadOnly();
            //获得表单信息
            int infoid = int.Parse(Request.QueryString["id"]);
            // The record is read again using the id query value and the model from Page_Load.
            ArticleInfo artinfo = bllArticle.GetArticleInfo(slInfo.id, infoid);
            string title = this.txttitle.Text;
            // A menu value such as "12-bindtag" splits into "12" and "bindtag", which makes
            // ddlMenuHasBind true.
            string ddlMenuChoice = this.ddlMenu.SelectedValue.Trim();
            var ddlMenuChoices = ddlMenuChoice.Split('-');
            var ddlMenuHasBind = ddlMenuChoices[1] == bindtag;

            #region 赋值

            artinfo.title = title;
            // The article moves to the channel chosen in the menu.
            artinfo.channel_id = int.Parse(ddlMenuChoices[0]);
            // The main text is read from the raw posted key "fckBox", not from a server control.
            artinfo.contents = Request.Form["fckBox"];
            artinfo.commend = commend.Checked;
            artinfo.stick = stick.Checked;
            artinfo.publish = publish.Checked;
            // addtime is reset to the current time on every save.
            artinfo.addtime = DateTime.Now;
            artinfo.templetfile = txtTempletPath.Text.Trim();

            #region 赋值扩展数据
            // Only keys starting with "ef_" are turned into extension fields. This is why the
            // controls from BindData use that prefix.
            if (Request.Form != null)
            {
                foreach (string key in Request.Form.Keys)
                {
                    if (key.StartsWith("ef_"))
                    {
                        QuareNor.Cms.Custom.Model_Field extField = new QuareNor.Cms.Custom.Model_Field();
                        // "ef_sub_title_varchar" gives fieldName "sub_title" and fieldType
                        // "varchar".
                        extField.fieldName = key.Substring(key.IndexOf('_') + 1, key.LastIndexOf('_') - key.IndexOf('_') - 1);
                        extField.fieldType = key.Substring(key.LastIndexOf('_') + 1);
                        extField.fieldValue = Request.Form[key];
                        artinfo.SetExtField(extField);
                    }
                }
            }
            #endregion

            #region 模板变量处理
            var tplPath = "";
            var tplName = "";
            var tplHas = false;
            // The template is looked up by the key "3-" plus the channel id. The same 3 is passed
            // to CreateStatic later.
            var tempinfo = new Templet().GetTempletInfo(3 + "-" + artinfo.channel_id);
            if (tempinfo != null)
            {
                tplPath = tempinfo.file_path;
                tplName = tempinfo.file_name;

                // The field objects returned by GetExtField are changed in place. A blank
                // create_path takes the template's file_create_path.
                Model_Field create_path = artinfo.GetExtField("create_path");
                create_path.fieldValue = create_path.fieldValue != "" ? create_path.fieldValue : tempinfo.file_create_path;

                Model_Field pagename = artinfo.GetExtField("pagename");
                // tplHas is true only when a template exists and the user has already supplied a
                // page name.
                tplHas = pagename.fieldValue != "";
                if (!tplHas)
                {
                    // A template name with "{0}" is formatted with the id: "news_{0}" and id 42
                    // give "news_42". Without it, the id is added after a dash, giving "news-42".
                    pagename.fieldValue = (tempinfo.file_name.Contains("{0}"))
                                              ? (string.Format(tplName, artinfo.id))
                                              : (tplName + "-" + artinfo.id);
                }

                Model_Field extname = artinfo.GetExtField("extname");
                extname.fieldValue = extname.fieldValue != "" ? extname.fieldValue : tempinfo.file_ext_name;
            }

            // When there is no template, a blank page name becomes the article id. When a template
            // exists, the name was already filled above, so it is kept here.
            if (!tplHas)
            {
                Model_Field pagename = artinfo.GetExtField("pagename");
                pagename.fieldValue = pagename.fieldValue == "" ? artinfo.id.ToString() : pagename.fieldValue;
            }

            //上一篇下一篇处理
            var extname2 = artinfo.GetExtField("extname").fieldValue;
            // The columns are listed in the same order as placeholders {0} to {3} in the link
            // format, and the extension is placed after {2}. When nothing is found, the text "没有了"
            // is stored.
            var prev = this.bllArticle.GetPrevFormat(this.slInfo.id, artinfo.channel_id, artinfo.id, "id,create_path,pagename,title", "<a id=\"pntPrevious{0}\" href=\"{1}{2}" + extname2 + "\">{3}</a>");
            artinfo.GetExtField("prevpage").fieldValue = prev == "" ? "没有了" : prev;
            var next = this.bllArticle.GetNextFormat(this.slInfo.id, artinfo.channel_id, artinfo.id, "id,create_path,pagename,title", "<a id=\"pntNext{0}\" href=\"{1}{2}" + extname2 + "\">{3}</a>");
            artinfo.GetExtField("nextpage").fieldValue = next == "" ? "没有了" : next;

            // A blank template file falls back to the channel template's file_path, which stays ""
            // when there is no template.
            artinfo.templetfile = (artinfo.templetfile == "") ? tplPath : artinfo.templetfile;
            #endregion

            #endregion

            // If the update fails, nothing is written to or removed from disk.
            if (!bllArticle.Update(slInfo.id, artinfo))
            {
                ShowMessager("修改新闻--<b>[" + title + "]</b>--失败！", Type_Message.Unknown);
                return;
            }

            #region 静态页的处理方式

            // File handling applies only to channels that generate static pages.
            if (clInfo.is_create_static)
            {
                if (publish.Checked)//发布新闻
                {
                    // The record is already saved at this point, so the message reports that the
                    // edit succeeded but publishing did not.
                    if (ddlMenuHasBind == false)
                    {
                        ShowMessager("发布新闻失败未绑定模板，修改新闻--<b>[" + title + "]</b>--成功！", Type_Message.Ok);
                        return;
                    }
                    else
                    {
                        // The builder takes the final values set above: channel, id, output
                        // folder, template, page name, extension and the zip flag.
                        var builder = new FileBuilder();
                        builder.ChannelId = artinfo.channel_id;
                        builder.IdValue = artinfo.id;
                        builder.FileCreatePath = artinfo.GetExtField("create_path").fieldValue;
                        builder.FilePath = artinfo.templetfile;
                        builder.FileName = artinfo.GetExtField("pagename").fieldValue;
                        builder.FileExtName = artinfo.GetExtField("extname").fieldValue;
                        builder.IsZipFile = clInfo.is_ziphtml;

                        // An empty result means the page was generated; any other text is shown as
                        // the reason publishing failed.
                        string result = QuareNor.Cms.Page.PageBuilder.CreateStatic(builder, 3);

                        if (result != "")
                        {
                            ShowMessager("发布新闻失败：" + result + "，修改新闻--<b>[" + title + "]</b>--成功！", Type_Message.Unknown);
                            return;
                        }
                    }

                }
                else//不发布新闻
                {

                    if (clInfo.is_create_static && !publish.Checked)
                    {
                        // The path is create_path + pagename + extname, for example "/html/news/"
                        // + "news_42" + ".html". It is deleted only when a template exists, the
                        // path lies under the template's output folder, and the file exists.
                        var infouri = Server.MapPath(artinfo.GetExtField("create_path").fieldValue + artinfo.GetExtField("pagename").fieldValue + artinfo.GetExtField("extname").fieldValue);
                        // 只删除模板生成目录下的静态页
                        if (tempinfo != null && infouri.StartsWith(Server.MapPath(tempinfo.file_create_path)) && System.IO.File.Exists(infouri))
                        {
                            System.IO.File.Delete(infouri);
                        }
                    }

                }

            }

            #endregion

            // Reached after a successful update when no publish message has already been shown and
            // returned.
            ShowMessager("修改新闻--<b>[" + title + "]</b>--成功！", Type_Message.Ok);
        }
    }
}
