/*
 * Adds one article to the channel given by the "cid" query value. Page_Load runs on every request,
 * postbacks included, before the click handler. It rejects a missing channel id and single-page
 * channels, then loads the channel and its model into fields that both BindData and btnSave_Click
 * read. On first load, BindData fills the channel list and writes the model's extra fields into
 * litExtend as raw HTML inputs named "ef_<column>_<type>". On save, btnSave_Click collects those
 * posted inputs and adds the article. It then looks up the new id to build the page name, and
 * publishes a static page when the channel and the publish box ask for it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public class Add : QuareNor.Cms.Page.AdminPager
    {
        protected HtmlForm form1;
        protected TextBox txttitle;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected CheckBox stick;
        protected CheckBox commend;
        protected CheckBox publish;
        protected HiddenField hidClsno;
        protected DropDownList ddlMenu;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txtTempletPath;
        protected Literal litExtend;
        protected ImageButton btnSave;
        protected HiddenField hidReferrer;

        Category bllCategory = new Category();
        Field bllField = new Field();
        Article bllArticle = new Article();
        QuareNor.Cms.BLL.Channel bllChannel = new Channel();
        QuareNor.Cms.BLL.SysModel bllSysModel = new SysModel();
        /// <summary>
        /// Filled from the "cid" query value on every request; the saved article always goes to
        /// this channel, whichever menu entry is selected.
        /// </summary>
        protected int channelId = 0;//栏目ID
        /// <summary>
        /// Loaded in Page_Load and read later for is_single, is_create_static and is_ziphtml.
        /// </summary>
        protected ChannelInfo clInfo = null;
        /// <summary>
        /// The channel's model; its id picks the field list in BindData and the storage used by
        /// Add, GetId and UpdateData on save.
        /// </summary>
        protected SysModelInfo slInfo = null;

        /// <summary>
        /// Suffix put on menu values of channels that have a show template; btnSave_Click splits
        /// the value on '-' and compares its second part with this.
        /// </summary>
        private const string bindtag = "bindtag";       // 绑定页tag

        protected void Page_Load(object sender, EventArgs e)
        {
            base.CheckPower();
            // TryParse leaves channelId at 0 when "cid" is absent or not a number, so "abc" and a
            // missing value are both rejected by the check below.
            int.TryParse(Request.QueryString["cid"], out channelId);
            if (channelId == 0)
            {
                base.ShowMessager("添加内容失败，栏目ID不能为空！", QuareNor.Cms.Custom.Type_Message.Error);
                return;
            }
            clInfo = bllChannel.GetChannelInfo(channelId);
            if (clInfo.is_single)
            {
                base.ShowMessager("该栏目为单页类型不允许添加内容！", QuareNor.Cms.Custom.Type_Message.Error);
                return;
            }
            // The model is found through the channel id, so two channels can share one model and
            // therefore one field list.
            slInfo = bllSysModel.GetSysModelInfo(QuareNor.Cms.BLL.Channel.GetSysModelId(channelId));//栏目模型
            // Because the lines above run on postbacks too, clInfo and slInfo are set again before
            // btnSave_Click uses them; only the list and the extra-field HTML are built once.
            if (!IsPostBack)
            {
                BindData();
            }
        }

        /// <summary>
        /// 绑定初始数据
        /// </summary>
        private void BindData()
        {
            //绑定栏目列表
            System.Data.DataTable dtMenu = bllChannel.GetMenuList("");
            ddlMenu.Items.Clear();
            // The placeholder has an empty value; real entries carry "id-null" or "id-bindtag".
            ddlMenu.Items.Add(new ListItem("请选择栏目", ""));
            foreach (System.Data.DataRow drMenu in dtMenu.Rows)
            {
                // no_list_len is used as the tree depth: 1 is top level. For depth 3 the title
                // becomes two full-width spaces, then "├ ", then the title.
                int mLen = int.Parse(drMenu["no_list_len"].ToString());
                string menu_id = drMenu["id"].ToString();
                string title = drMenu["title"].ToString();
                string has_show_templet = drMenu["has_show_templet"].ToString();
                if (mLen != 1)
                {
                    title = "├ " + title;
                    title = QuareNor.Common.Utils.StringOfChar(mLen - 1, "　") + title;
                }
                // Example: channel 12 whose has_show_templet is "1" gets the value "12-bindtag".
                // Only the exact string "0" gives "12-null"; any other value counts as bound.
                string txt = menu_id + "-" + (has_show_templet == "0" ? "null" : bindtag);
                ListItem li = new ListItem(title, txt);
                // Channels that generate static pages but have no show template are shaded light
                // grey as a hint.
                if (drMenu["is_create_static"].ToString() == "1")
                    if (has_show_templet != "1") li.Attributes.Add("style", "background-color:#F0F0F0;");
                // The channel from the query string is preselected.
                if (channelId.ToString() == drMenu["id"].ToString()) li.Selected = true;
                // Single-page channels stay visible in the tree but are disabled, because
                // Page_Load refuses to add content to them.
                if (drMenu["is_single"].ToString() == "1")
                {
                    li.Attributes.Add("style", "background-color:#BEBEBE;");
                    li.Attributes.Add("disabled", "disabled");
                }
                ddlMenu.Items.Add(li);
            }
            // The publish label mentions generation only when the channel builds static pages,
            // matching the publish branch in btnSave_Click.
            publish.Text = clInfo.is_create_static ? "发布(生成)" : "发布";
            txtTempletPath.Attributes.Add("ondblclick", "showTemplet();");

            /* 扩展内容 */
            System.Data.DataTable dtExtend = bllField.GetList(slInfo.id, "");
            if (dtExtend.Rows.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // {0} carries the row's id and any extra attributes, {1} the field title, and {2}
                // the control markup.
                string strTrFormat = "<tr{0}><td align=\"right\" nowrap=\"nowrap\" bgcolor=\"#F4FBFF\">{1}： &nbsp;</td><td bgcolor=\"#F4FBFF\">{2}</td><td align=\"center\" nowrap=\"nowrap\" bgcolor=\"#F4FBFF\">&nbsp;</td></tr>";
                foreach (System.Data.DataRow drExtend in dtExtend.Rows)
                {
                    string htmlValue = "";      //html 内容值
                    string style = "";          //width 及 height 样式
                    string[] htmlStyle;         //初何化数组，解析 html 样式
                    string attribue = "";       //extend 属性

                    string htmlDepth = drExtend["html_depth"].ToString();
                    // Example: column "price" of type "decimal" gives "ef_price_decimal". On save,
                    // the column is read between the first and last underscore, so column names
                    // may contain underscores but the type may not.
                    string extendId = "ef_" + drExtend["column"].ToString() + "_" + drExtend["column_type"].ToString();

                    // html_depth is "width*height" in pixels. "300*20" gives width:300px;
                    // height:20px; "300" gives only the width; "*20" gives only the height. The
                    // variable attribue holds the height part.
                    if (htmlDepth != "")
                    {
                        htmlStyle = htmlDepth.Split('*');
                        style = htmlStyle[0] == "" ? "" : " width:" + htmlStyle[0] + "px;";
                        attribue = htmlStyle.Length <= 1 ? "" : (htmlStyle[1] == "" ? "" : " height:" + htmlStyle[1] + "px;");
                    }

                    // An html_type not listed below adds no row at all, so that field is never
                    // posted.
                    switch (drExtend["html_type"].ToString())
                    {
                        // The row is hidden with display:none, but the input is still inside the
                        // form, so its default value is posted like any other "ef_" field.
                        case "hidden":
                            htmlValue = "<input id=\"" + extendId + "\" name=\"" + extendId + "\" type=\"hidden\"  value='" + drExtend["default_value"].ToString() + "' /> <span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>";
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\" style=\"display:none;\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        case "text":        //文本框
                            htmlValue = "<input id=\"" + extendId + "\" name=\"" + extendId + "\" class=\"input\" type=\"text\"  style=\"" + style + attribue + "\" value=\"" + drExtend["default_value"].ToString() + "\" /> <span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>";
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        case "textarea":    //文本区
                            htmlValue = "<textarea id=\"" + extendId + "\" name=\"" + extendId + "\" class=\"input\" style=\"" + style + attribue + "\" >" + drExtend["default_value"].ToString() + "</textarea> <span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>";
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        // Options come from the category tree named by category_no_list.
                        // is_sub_category "0" uses GetOrderList, and any other value uses
                        // GetSubList.
                        case "dropdownlist"://下拉框
                            StringBuilder sbOption = new StringBuilder();
                            System.Data.DataTable dtCategroy;
                            if (drExtend["is_sub_category"].ToString() == "0")
                                dtCategroy = bllCategory.GetOrderList(drExtend["category_no_list"].ToString());
                            else
                                dtCategroy = bllCategory.GetSubList(drExtend["category_no_list"].ToString(), true);
                            foreach (System.Data.DataRow drCat in dtCategroy.Rows)
                            {
                                int mLen = int.Parse(drCat["no_list_len"].ToString());
                                // The option value is h_value when is_h_value is "1", otherwise
                                // the category's no_list. The option equal to default_value is
                                // preselected.
                                string catNo = drCat["is_h_value"].ToString() == "1" ? drCat["h_value"].ToString() : drCat["no_list"].ToString();
                                string catName = drCat["name"].ToString();
                                catName = (mLen == 1 ? catName : (QuareNor.Common.Utils.StringOfChar(mLen - 1, "　") + "├ " + catName));
                                string selected = (catNo == drExtend["default_value"].ToString() ? " selected " : "");
                                sbOption.Append("<option value =\"" + catNo + "\" " + selected + ">" + catName + "</option>");
                            }
                            htmlValue = "<select id=\"" + extendId + "\" name=\"" + extendId + "\" style=\"" + style + attribue + "\" >" + sbOption.ToString() + "</select> <span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>";
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        // A plain textarea is written and then replaced on the client by the
                        // editor script. Its variable name includes extendId, so several editor
                        // fields can coexist.
                        case "editer"://HTML编辑器
                            System.Text.StringBuilder sbFck = new System.Text.StringBuilder();
                            sbFck.AppendLine("<textarea id=\"" + extendId + "\" class=\"input\" name=\"" + extendId + "\">" + drExtend["default_value"].ToString() + "</textarea>");
                            sbFck.AppendLine("<script type=\"text/javascript\">");
                            sbFck.AppendLine("var oFCK" + extendId + " = new FCKeditor(\"" + extendId + "\"); ");
                            sbFck.AppendLine("oFCK" + extendId + ".BasePath = \"/Tools/Editer/fck/\"; ");
                            // Width and height are written as bare script numbers here, not as CSS
                            // pixel values.
                            if (htmlDepth != "")
                            {
                                htmlStyle = htmlDepth.Split('*');
                                if (htmlStyle[0] != "") sbFck.AppendLine("oFCK" + extendId + ".Width = " + htmlStyle[0] + "; ");
                                if (htmlStyle.Length > 1 && htmlStyle[1] != "") sbFck.AppendLine("oFCK" + extendId + ".Height = " + htmlStyle[1] + "; ");
                            }
                            sbFck.AppendLine("oFCK" + extendId + ".ToolbarSet = \"CustomSimple\";  ");
                            sbFck.AppendLine("oFCK" + extendId + ".ReplaceTextarea();");
                            sbFck.AppendLine("</script>");
                            sbFck.AppendLine("<br /><span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>");
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"", drExtend["title"].ToString(), sbFck.ToString()));
                            break;
                        // The calendar popup is bound to the same id as the input, rebuilt from
                        // column and column_type.
                        case "datetime":        //日期
                            htmlValue = "<input id=\"" + extendId + "\" name=\"" + extendId + "\" class=\"input\" type=\"text\"  onclick=\"return Calendar('ef_" + drExtend["column"].ToString() + "_" + drExtend["column_type"].ToString() + "');\" style=\"" + style + attribue + "\" value=\"" + drExtend["default_value"].ToString() + "\" /> <span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>";
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        // The text box holds the stored path and is the input posted as "ef_". The
                        // file input is named "file" + extendId, so it does not start with "ef_"
                        // and is skipped by the save loop.
                        case "file":        //文件上传
                            htmlValue = "<input id=\"" + extendId + "\" name=\"" + extendId + "\" type=\"text\" class=\"input left\"  style=\"" + style + attribue + "\" value=\"" + drExtend["default_value"].ToString() + "\" /><span class=\"left\">&nbsp;&nbsp;</span><span class=\"file left\" id=\"out" + extendId + "\"><input id=\"file" + extendId + "\" name=\"file" + extendId + "\" type=\"file\" onchange=\"FileUpload('" + extendId + "','" + drExtend["title"].ToString() + "')\" /></span><span class=\"left\">&nbsp;&nbsp;</span><span class=\"left\" id=\"bar" + extendId + "\"></span>" + (drExtend["message"].ToString() == "" ? "" : ("<br /><span class=\"tipmsg left\">" + drExtend["message"].ToString() + "</span>"));
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        // The text box keeps the image path. Hovering shows a preview in the "tip"
                        // div, and the span opens the picker with the field's title.
                        case "image":       //单图上传
                            htmlValue = "<input id=\"" + extendId + "\" name=\"" + extendId + "\" class=\"input left\" type=\"text\" style=\"" + style + attribue + "\" value=\"" + drExtend["default_value"].ToString() + "\" onmouseover=\"TipImage('" + extendId + "',true);\" onmouseout=\"TipImage('" + extendId + "',false);\" /><span class=\"left\">&nbsp;&nbsp;</span><span class=\"fimage left\" onclick=\"PopitImage('" + extendId + "','" + drExtend["title"].ToString() + "');\">添加图片</span><div style=\"position:relative;\"><div id=\"tip" + extendId + "\" class=\"m_tooltip\" ></div></div>" + (drExtend["message"].ToString() == "" ? "" : ("<span class=\"itipmsg left\">" + drExtend["message"].ToString() + "</span><br />"));
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"  class=\"trative\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        // The coordinates are kept in the text box; the span opens a map picker
                        // for this field.
                        case "map":       //地图坐标
                            htmlValue = "<input id=\"" + extendId + "\" name=\"" + extendId + "\" class=\"input left\" type=\"text\" style=\"" + style + attribue + "\" value=\"" + drExtend["default_value"].ToString() + "\" /><span class=\"left\">&nbsp;&nbsp;</span><span class=\"fmap\" onclick=\"PopitMap('" + extendId + "','" + drExtend["title"].ToString() + "');\">标记地图</span><div id=\"tip" + extendId + "\" class=\"m_tooltip\" ></div>" + (drExtend["message"].ToString() == "" ? "" : ("<span class=\"itipmsg left\">" + drExtend["message"].ToString() + "</span><br />"));
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"  class=\"trative\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        // default_value is a comma-separated list of image URLs. Each non-blank
                        // entry becomes a 100x100 thumbnail with a delete link, while the hidden
                        // "ef_" input carries the full list.
                        case "piclist":       //多图上传
                            string[] picArr = (drExtend["default_value"].ToString()).Split(',');
                            StringBuilder sbPic = new StringBuilder();
                            for (int i = 0; i < picArr.Length; i++)
                            {
                                string pic = picArr[i];
                                string picUrl = pic.Trim();
                                if (picUrl != "")
                                {
                                    sbPic.Append("<li><img src='" + picUrl + "' width='100' height='100' border='1px' /><a href='javascript:void();' onclick=\"DelImage('" + extendId + "',this);\" imgsrc='" + picUrl + "'>删除图片</a></li>");
                                }
                            }
                            htmlValue = "<div class=\"pic-list\"><input id=\"" + extendId + "\" name=\"" + extendId + "\" class=\"input left\" type=\"hidden\" style=\"" + style + attribue + "\" value=\"" + drExtend["default_value"].ToString() + "\" /><span><img src=\"../images/piclist.png\" onclick=\"SetImage('" + extendId + "')\" /></span><ul id=\"ul" + extendId + "\">" + sbPic.ToString() + "</ul></div> <br /><span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>";
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"  class=\"trative\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        // list_value entries are "label=>value" or just "value". "Yes=>1,No=>0"
                        // gives two radios with values 1 and 0; the one equal to default_value is
                        // checked. All radios share the "ef_" name, so only the chosen value is
                        // posted.
                        case "radio":   //单选框
                            StringBuilder sbRadio = new StringBuilder();
                            string[] listRadio = (drExtend["list_value"].ToString()).Split(',');
                            // The counter grows only for non-blank entries, so the generated ids
                            // stay consecutive when the list has empty items.
                            int iRad = 0;
                            for (int i = 0; i < listRadio.Length; i++)
                            {
                                string radio = listRadio[i];
                                string radValue = radio.Trim();
                                if (radValue != "")
                                {
                                    int findex = radValue.IndexOf("=>");
                                    string val = findex >= 0 ? radValue.Substring(findex + 2) : radValue;
                                    string checkradio = ((drExtend["default_value"].ToString() == val) ? " checked=\"checked\" " : "");
                                    sbRadio.Append("<input id=\"rad" + extendId + iRad + "\" name=\"" + extendId + "\" type=\"radio\" value=\"" + val + "\" " + checkradio + " />");
                                    sbRadio.Append("<label for=\"rad" + extendId + iRad + "\">" + (findex >= 0 ? radValue.Substring(0, findex) : radValue) + " </label>");
                                    iRad++;
                                }
                            }
                            htmlValue = sbRadio.ToString() + " <span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>";
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"", drExtend["title"].ToString(), htmlValue));
                            break;
                        // Each checkbox is named "che..." and is not posted as an extension field.
                        // Only the hidden "ef_" input above the boxes is collected on save.
                        case "checkbox"://复选框
                            StringBuilder sbCheckBox = new StringBuilder();
                            string[] listChk = (drExtend["list_value"].ToString()).Split(',');
                            int iChk = 0;
                            for (int i = 0; i < listChk.Length; i++)
                            {
                                string chk = listChk[i];
                                string chkValue = chk.Trim();
                                if (chkValue != "")
                                {
                                    int findex = chkValue.IndexOf("=>");
                                    string val = findex >= 0 ? chkValue.Substring(findex + 2) : chkValue;
                                    // Both sides are wrapped in commas for whole-item matching.
                                    // With default "1,12", the values 1 and 12 are checked, but 2
                                    // is not.
                                    string checkbox = ((("," + drExtend["default_value"].ToString() + ",").Contains("," + val + ",")) ? " checked=\"checked\" " : "");
                                    sbCheckBox.Append("<input id=\"che" + extendId + iChk + "\" name=\"che" + extendId + iChk + "\" type=\"checkbox\" onclick=\"SetCbxList('" + extendId + "');\" value=\"" + val + "\" " + checkbox + " />");
                                    sbCheckBox.Append("<label for=\"che" + extendId + iChk + "\">" + (findex >= 0 ? chkValue.Substring(0, findex) : chkValue) + " </label>");
                                    iChk++;
                                }
                            }
                            htmlValue = "<input id=\"" + extendId + "\" name=\"" + extendId + "\" type=\"hidden\"  value='" + drExtend["default_value"].ToString() + "' /><div id=\"div" + extendId + "\">" + sbCheckBox.ToString() + "</div> <span class=\"tipmsg\">" + drExtend["message"].ToString() + "</span>";
                            sb.Append(string.Format(strTrFormat, " id=\"tr" + extendId + "\"", drExtend["title"].ToString(), htmlValue));
                            break;
                    }
                }
                // Runs only when the model has fields; otherwise the literal keeps its markup from
                // the page.
                litExtend.Text = sb.ToString();
            }
        }

        /// <summary>
        /// 保存添加内容
        /// </summary>
        protected void btnSave_Click(object sender, ImageClickEventArgs e)
        {
            base.CheckReadOnly();

            ArticleInfo model = new ArticleInfo();
            string title = txttitle.Text;
            // Example: "12-bindtag" splits into "12" and "bindtag", so hasbind is true. The number
            // part is not used, since channel_id comes from channelId.
            string[] dlmenu = ddlMenu.SelectedValue.Trim().Split('-');
            bool hasbind = dlmenu[1] == bindtag;
            // This number is kept on the model and later used with GetId to find the new row's id
            // after the insert.
            model.no = SysManager.GetNoString();
            model.title = title;
            model.channel_id = channelId;
            // The body is read from the raw posted field "fckBox", not from a server control.
            model.contents = Request.Form["fckBox"];
            model.commend = commend.Checked;
            model.stick = stick.Checked;
            model.publish = publish.Checked;
            model.addtime = DateTime.Now;
            model.templetfile = txtTempletPath.Text.Trim();
            #region 扩展
            if (Request.Form != null)
            {
                // Every posted key starting with "ef_" becomes an extension field.
                // "ef_create_path_nvarchar" gives name "create_path" and type "nvarchar".
                foreach (string key in Request.Form.Keys)
                {
                    if (key.StartsWith("ef_"))
                    {
                        Model_Field field = new Model_Field();
                        field.fieldName = key.Substring(key.IndexOf('_') + 1, key.LastIndexOf('_') - key.IndexOf('_') - 1);
                        field.fieldType = key.Substring(key.LastIndexOf('_') + 1);
                        field.fieldValue = Request.Form[key];
                        model.SetExtField(field);
                    }
                }
            }
            #endregion
            string strConFile = "", strConPage = "";
            bool hasStatic = false;
            // Templates are looked up by a composite key; for channel 12 this is "3-12".
            var conInfo = new Templet().GetTempletInfo("3-" + model.channel_id);
            if (conInfo != null)
            {
                strConFile = conInfo.file_path; strConPage = conInfo.file_name;
                // GetExtField returns field objects that are changed in place on the model, so
                // these defaults are saved with it. A blank create_path falls back to the
                // template's path.
                var f1 = model.GetExtField("create_path");
                f1.fieldValue = (f1.fieldValue != "" ? f1.fieldValue : conInfo.file_create_path);
                var f2 = model.GetExtField("pagename");
                // A page name typed by the user is kept as it is; otherwise a name is derived from
                // the template.
                hasStatic = (f2.fieldValue != "");
                if (!hasStatic)
                {
                    // model.id has not been set yet at this point, so this name is only
                    // provisional and is rebuilt after the insert below.
                    if (conInfo.file_name.Contains("{0}"))
                    {
                        f2.fieldValue = string.Format(strConPage, model.id);
                    }
                    else
                    {
                        f2.fieldValue = (strConPage + model.id);
                    }
                }
                var f3 = model.GetExtField("extname");
                f3.fieldValue = (f3.fieldValue != "" ? f3.fieldValue : conInfo.file_ext_name);
            }
            // An empty template box falls back to the template's own file path, which stays empty
            // when no template was found.
            model.templetfile = (model.templetfile == "" ? strConFile : model.templetfile);

            if (bllArticle.Add(slInfo.id, model))
            {
                // The id is read back by the number set before the insert, because Add only
                // reports success.
                model.id = bllArticle.GetId(slInfo.id, model.no);
                if (conInfo != null && !hasStatic)
                {
                    // Example: template name "show_{0}" with id 57 gives "show_57", and "show"
                    // gives "show-57". UpdateData then writes the final name.
                    var f2 = model.GetExtField("pagename");
                    if (strConPage.Contains("{0}"))
                    {
                        f2.fieldValue = string.Format(strConPage, model.id);
                    }
                    else
                    {
                        f2.fieldValue = strConPage + "-" + model.id;
                    }
                    bllArticle.UpdateData(slInfo.id, model);
                }
                // Static publishing happens only when the channel builds static pages and the
                // publish box is ticked.
                if (clInfo.is_create_static && publish.Checked)
                {
                    var ext = model.GetExtField("extname").fieldValue;
                    // The column list feeds the format in order: {0} id, {1} create_path, {2}
                    // pagename, {3} title, followed by the extension. With no earlier article, a
                    // fixed text is stored instead.
                    string prevLink = bllArticle.GetPrevFormat(slInfo.id, model.channel_id, model.id, "id,create_path,pagename,title", "<a id=\"pntPrevious{0}\" href=\"{1}{2}" + ext + "\">{3}</a>");
                    model.GetExtField("prevpage").fieldValue = (prevLink != "" ? prevLink : "没有了");
                    bllArticle.UpdateData(slInfo.id, model);
                    // Without a bound show template, the article stays saved and the page stops
                    // here without building a file.
                    if (!hasbind)
                    {
                        base.ShowMessager("发布新闻失败未绑定模板，录入新闻--<b>[" + title + "]</b>--成功！", QuareNor.Cms.Custom.Type_Message.Ok);
                        return;
                    }
                    // Every builder input comes from the saved model and its channel, so the page
                    // name includes the real id.
                    var builder = new QuareNor.Cms.Utility.FileBuilder()
                    {
                        ChannelId = model.channel_id,
                        IdValue = model.id,
                        FileCreatePath = model.GetExtField("create_path").fieldValue,
                        FilePath = model.templetfile,
                        FileName = model.GetExtField("pagename").fieldValue,
                        FileExtName = model.GetExtField("extname").fieldValue,
                        IsZipFile = clInfo.is_ziphtml
                    };
                    // An empty string means the file was built. Any other text is shown to the
                    // user, and the article remains saved either way.
                    string err = QuareNor.Cms.Page.PageBuilder.CreateStatic(builder, PageType.Show);
                    if (err != "")
                    {
                        base.ShowMessager("发布新闻失败：" + err + "，录入新闻--<b>[" + title + "]</b>--成功！", QuareNor.Cms.Custom.Type_Message.Error);
                        return;
                    }
                }
                base.ShowMessager("录入新闻--<b>[" + title + "]</b>--成功！", QuareNor.Cms.Custom.Type_Message.Ok);
            }
            else
            {
                base.ShowMessager("录入新闻--<b>[" + title + "]</b>--失败！", QuareNor.Cms.Custom.Type_Message.Error);
            }
        }
    }
}
