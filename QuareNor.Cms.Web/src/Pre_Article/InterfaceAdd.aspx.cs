/*
 * Takes an article posted through hidden fields, stores it, and answers with a plain-text status
 * line beginning "add-ok" or "add-error" instead of rendering a page. The system model comes from
 * query key x and decides whether a static page is built. A request is accepted only when the
 * posted admin password matches the configured interface key. After the insert, the new id is read
 * back so the page name and previous-article link can be derived from it. The record is then
 * updated and a static file is generated from the channel's show template.
 */
using System;
using System.Web.Security;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public partial class InterfaceAdd : System.Web.UI.Page
    {
        /// <summary>
        /// Both business objects are created inside btnSubmit_Click, so they are null until a
        /// submit runs.
        /// </summary>
        private Article bllArticle;
        private Channel bllChannel;
        /// <summary>
        /// Copied from the system model's is_create_static and is_ziphtml flags on each submit;
        /// both stay false when the model is not found.
        /// </summary>
        private bool creStatic = false;
        private bool isZipFile =false;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // A missing x falls back to WebConfig.DefaultSysModelId. A non-numeric x throws
                // here, and the catch below reports it as "add-error-errorstring:".
                int sys_model_id = Request.QueryString["x"] == null ? WebConfig.DefaultSysModelId : int.Parse(Request.QueryString["x"].Trim());
                SysModelInfo sysModelInfo = SysModel.GetSysModelInfoFromDictionary(sys_model_id);
                creStatic = sysModelInfo != null && sysModelInfo.is_create_static;
                isZipFile = sysModelInfo != null && sysModelInfo.is_ziphtml;
                bllArticle = new Article();
                bllChannel = new Channel();

                if (sysModelInfo != null)
                {
                    // The posted h_adminpassword is compared after trimming. Any mismatch stops
                    // here with the adminpassword error, before any field is read.
                    if (h_adminpassword.Value.Trim() == WebConfig.AdminInterfaceKey)
                    {
                        ArticleInfo model = new ArticleInfo();
                        // The generated no is used later to look the row up again, because Add
                        // returns only a bool.
                        model.no = SysManager.GetLongNoString();
                        model.title = h_title.Value.Trim();
                        model.channel_id = int.Parse(h_channel_id.Value.Trim());
                        model.channel_no_list = bllChannel.GetNoList(model.channel_id);
                        model.contents = h_contents.Value.Trim();
                        // Only the exact text "true" sets these flags; any other value, including
                        // "True", gives false.
                        model.commend = h_commend.Value.Trim() == "true" ? true : false;
                        model.stick = h_stick.Value.Trim() == "true" ? true : false;
                        model.publish = h_publish.Value.Trim() == "true" ? true : false;
                        model.addtime = DateTime.Now;
                        string p_extfield = h_extfield.Value.Trim();
                        if (p_extfield != "")
                        {
                            // h_extfield is parsed like a query string, "key=value&key=value". A
                            // pair without '=' is skipped, and for "a=b=c" only "b" is kept as the
                            // value.
                            string[] extFields = p_extfield.Split('&');
                            foreach (string extfield in extFields)
                            {
                                string[] keyValue = extfield.Split('=');
                                if (keyValue.Length > 1)
                                {
                                    Model_Field fieldModel = new Model_Field();
                                    // The key is read as prefix_name_type. For "x_title_string"
                                    // the first underscore is at 1 and the last at 7, so the name
                                    // is Substring(2, 5) = "title" and the type is "string". A key
                                    // with a single underscore gives a length of -1 and throws,
                                    // which the catch reports. A key with no underscore gives an
                                    // empty name, and the whole key becomes the type.
                                    fieldModel.fieldName = keyValue[0].Substring(keyValue[0].IndexOf('_') + 1, keyValue[0].LastIndexOf('_') - keyValue[0].IndexOf('_') - 1);
                                    fieldModel.fieldType = keyValue[0].Substring(keyValue[0].LastIndexOf('_') + 1);
                                    fieldModel.fieldValue = keyValue[1];

                                    model.SetExtField(fieldModel);
                                }
                            }
                        }

                        // The title is checked only after the extension fields are parsed. An
                        // empty title writes the title error and nothing is stored.
                        if (model.title != "")
                        {
                            if (bllArticle.Add(sysModelInfo.id, model))
                            {
                                if (creStatic)
                                {
                                    // The id is fetched by the no generated above, because the
                                    // page name and previous link both depend on it.
                                    model.id = bllArticle.GetId(sysModelInfo.id, model.no);
                                    string oldPath = "";
                                    bool pagenameEmpty = false;
                                    if (creStatic)
                                    {
                                        // The template key is the show page type and the channel
                                        // id joined by "-". With no template, oldPath stays "" and
                                        // pagenameEmpty stays false.
                                        TempletInfo templet = new Templet().GetTempletInfo(PageType.Show + "-" + model.channel_id);
                                        if (templet != null)
                                        {
                                            oldPath = templet.file_path;
                                            // The posted create_path, pagename and extname replace
                                            // the ext field values first. The three steps below
                                            // then fill any empty one from the template's
                                            // defaults.
                                            Model_Field fieldModel = model.GetExtField("create_path");
                                            fieldModel.fieldValue = h_create_path.Value.Trim();
                                            fieldModel = model.GetExtField("pagename");
                                            fieldModel.fieldValue = h_pagename.Value.Trim();
                                            fieldModel = model.GetExtField("extname");
                                            fieldModel.fieldValue = h_extname.Value.Trim();
                                            fieldModel = model.GetExtField("create_path");
                                            fieldModel.fieldValue = fieldModel.fieldValue != "" ? fieldModel.fieldValue : templet.file_create_path;
                                            fieldModel = model.GetExtField("pagename");
                                            // This is true when a page name is present at this
                                            // point, either posted or already set. In that case it
                                            // is kept as is and the id step below is skipped.
                                            pagenameEmpty = fieldModel.fieldValue != "";
                                            fieldModel.fieldValue = pagenameEmpty ? fieldModel.fieldValue : templet.file_name;
                                            fieldModel = model.GetExtField("extname");
                                            fieldModel.fieldValue = fieldModel.fieldValue != "" ? fieldModel.fieldValue : templet.file_ext_name;
                                        }
                                    }

                                    if (!pagenameEmpty)
                                    {
                                        Model_Field fieldModel = model.GetExtField("pagename");
                                        // Without a page name, it comes from the template name and
                                        // the id. For id 42, an empty name gives "42", "news-{0}"
                                        // gives "news-42", and "page" gives "page-42".
                                        fieldModel.fieldValue = fieldModel.fieldValue == "" ? model.id.ToString() : fieldModel.fieldValue.Contains("{0}") ? string.Format(fieldModel.fieldValue, model.id) : fieldModel.fieldValue + "-" + model.id;
                                    }

                                    // The four placeholders of the link format follow the four
                                    // columns listed, in order: id, create_path, pagename, title.
                                    // When no earlier article exists, a fixed fallback text is
                                    // stored instead.
                                    string prevInfo = bllArticle.GetPrevFormat(sysModelInfo.id, model.channel_id, model.id, "id,create_path,pagename,title", "<a id=\"pntPrevious{0}\" href=\"{1}{2}.html\">{3}</a>");
                                    Model_Field fieldmodel = model.GetExtField("prevpage");
                                    fieldmodel.fieldValue = prevInfo != "" ? prevInfo : "没有了";

                                    // This second write saves the page name and previous link,
                                    // which could only be built once the insert had produced an
                                    // id.
                                    bllArticle.UpdateData(sysModelInfo.id, model);

                                    FileBuilder modelFile = new FileBuilder();
                                    modelFile.SysModelId = sysModelInfo.id;
                                    modelFile.ChannelId = model.channel_id;
                                    modelFile.IdValue = model.id;
                                    modelFile.FileCreatePath = model.GetExtField("create_path").fieldValue;
                                    // FilePath takes the template's file_path, which is the source
                                    // the page is built from. The other three path parts come from
                                    // the finished ext fields.
                                    modelFile.FilePath = oldPath;
                                    modelFile.FileName = model.GetExtField("pagename").fieldValue;
                                    modelFile.FileExtName = model.GetExtField("extname").fieldValue;
                                    modelFile.IsZipFile = isZipFile;

                                    string st = PageBuilder.CreateStatic(modelFile, 3);
                                    // CreateStatic reports success with an empty string. Any other
                                    // text means the article was saved but the page was not built,
                                    // and the response still starts with "add-ok".
                                    if (st == "")
                                    {
                                        Response.Write("add-ok-send-ok");
                                    }
                                    else
                                    {
                                        Response.Write("add-ok-生成页面错误！");
                                    }
                                }
                                else
                                {
                                    Response.Write("add-ok-send-ok");
                                }
                            }
                            else
                            {
                                Response.Write("add-error");
                            }
                        }
                        else
                        {
                            Response.Write("add-error-title 为空！");
                        }
                    }
                    else
                    {
                        Response.Write("add-error-adminpassword 错误！");
                    }
                }
                else
                {
                    Response.Write("add-error-tablesisnull 错误！");
                }
            }
            catch (Exception ex)
            {
                // Every exception thrown above ends here, so the caller always receives a status
                // line rather than an error page.
                Response.Write("add-error-errorstring:" + ex.Message);
            }
        }
    }
}
