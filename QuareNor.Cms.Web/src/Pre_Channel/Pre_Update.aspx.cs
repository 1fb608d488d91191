/*
 * Edits a channel's keywords, description and content, with the title shown read-only. For
 * channels marked for static output it then regenerates the templet files bound to the channel.
 * Page_Load reads the id on each request and binds the form only on the first GET, storing the
 * referrer in a hidden field. The click handler reloads the channel, overwrites only the three
 * editable fields and saves. Static generation follows, and the handler stops with a message at
 * the first stage that fails; only full success reaches the redirect logic.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Channel
{
    public class Update : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtText;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox fckBox;
        protected global::System.Web.UI.WebControls.Button btnEdit;
        protected global::System.Web.UI.WebControls.HiddenField hidReferrer;

        private int infoId = 0;
        protected string fckContent = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            int.TryParse(Request.QueryString["id"], out infoId);

            if (!IsPostBack)
            {
                BindData();
            }
        }

        private void BindData()
        {
            var info = new QuareNor.Cms.BLL.Channel().GetChannelInfo(infoId);

            txtName.Text = info.title;
            // Disabled, and the save never reads txtName, so the title cannot be changed from this
            // page.
            txtName.Enabled = false;
            txtText.Text = info.keywords;
            txtDescription.Text = info.description;
            fckBox.Text = info.content;
            if (hidReferrer.Value.Trim() == "")
            {
                var urlReferrer = Request.UrlReferrer;
                if (urlReferrer != null)
                {
                    hidReferrer.Value = urlReferrer.ToString();
                }
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            var bll = new QuareNor.Cms.BLL.Channel();
            // The record is reloaded from storage rather than built from the form, so fields this
            // page does not edit, title included, keep their stored values.
            var info = bll.GetChannelInfo(infoId);

            info.keywords = txtText.Text.Trim();
            info.description = txtDescription.Text.Trim();
            info.content = fckBox.Text.Trim();

            if (!bll.Update(info))
            {
                ShowMessager("栏目修改操作失败!", Type_Message.Error);
                return;
            }

            // Generation runs only when is_create_static is set; otherwise a successful save goes
            // straight to the redirect.
            if (info.is_create_static)
            {
                //创建聚合页
                var bllTemp = new Templet();
                var dt = bllTemp.GetList(info.id, -1, 1);

                // No bound templet rows means nothing can be generated; this is reported as saved
                // but not generated, and there is no redirect.
                if (dt.Rows.Count == 0)
                {
                    ShowMessager("栏目修改操作成功，生成静态文件失败，模板中没有绑定聚合页类型的文件!", Type_Message.Unknown);
                    return;
                }
                StringBuilder sbMessage = new StringBuilder();
                // Read again after the update, so each file's zip flag comes from the stored
                // channel.
                ChannelInfo channelInfo = bll.GetChannelInfo(info.id);
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    // A row whose type text equals PageType.Show.ToString() is skipped; every
                    // other row is generated.
                    if (dr["type"].ToString() == PageType.Show.ToString())
                    {
                        continue;
                    }
                    else
                    {
                        // Paths and names come straight from the templet row's columns, together
                        // with the channel id.
                        FileBuilder fb = new FileBuilder();
                        fb.ChannelId = info.id;
                        fb.FileCreatePath = dr["file_create_path"].ToString();
                        fb.FilePath = dr["file_path"].ToString();
                        fb.FileName = dr["file_name"].ToString();
                        fb.FileExtName = dr["file_ext_name"].ToString();
                        fb.IsZipFile = channelInfo.is_ziphtml;
                        // The type column must parse as an int or int.Parse throws. A non-empty
                        // return is treated as error text and collected, so one failing file does
                        // not stop the rest.
                        string res = PageBuilder.CreateStatic(fb, int.Parse(dr["type"].ToString()));
                        if (res != "")
                        {
                            sbMessage.Append(res + "<br />");
                        }
                    }
                }
                // After all rows are tried, any collected error is shown, with each error followed
                // by <br />, and the redirect is skipped.
                if (sbMessage.ToString() != "")
                {
                    ShowMessager("栏目修改操作成功，生成静态文件失败，" + sbMessage.ToString(), Type_Message.Unknown);
                    return;
                }
            }


            // Same rule as the keyword page: an empty referrer or this page's own URL goes to
            // List.aspx; otherwise IsGotoMessager chooses between a success message and the
            // referrer.
            string referrer = hidReferrer.Value.Trim();
            string thisUrl = Request.Url == null ? Request.RawUrl : Request.Url.ToString();
            if (referrer == "" || referrer == thisUrl)
            {
                Response.Redirect("List.aspx" + GetBaseParams("?"));
            }
            else
            {
                if (IsGotoMessager())
                {
                    ShowMessager("栏目修改操作成功!", Type_Message.Ok);
                }
                else
                {
                    Response.Redirect(referrer);
                }
            }
        }
    }
}
