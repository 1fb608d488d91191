/*
 * Edits one template record. The first request loads the record named by the id query value into
 * the form, along with an indented channel list. The save button copies the form onto a freshly
 * loaded copy of the record and updates it. The referring URL is kept in a hidden field on first
 * load, so that a successful save can return there.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Safe;
using filt=QuareNor.Safe.Input_filter;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
    public partial class Edit : AdminPager
    {
        private BLL.Templet bllTemplet = new BLL.Templet();
        private BLL.Channel bllChannel = new BLL.Channel();
        int infoId = 0;
        int channelId = 0;
        public Edit()
        {
        }
        /// <summary>
        /// 页面初始化
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            // Both ids are parsed on every request; TryParse leaves 0 when a value is missing or
            // not numeric.
            int.TryParse(Request.QueryString["id"], out infoId);
            int.TryParse(Request.QueryString["cid"], out channelId);

            if (!IsPostBack)
            {
                BindData();
            }
        }
        private void BindData()
        {
            // Each channel row carries its depth in no_list_len. Depth 1 is shown unchanged, while
            // deeper rows get a '├ ' marker padded by StringOfChar, called with depth minus one
            // and a full-width space.
            DataTable sbList = bllChannel.GetMenuList("");
            ddlMenu.Items.Clear();
            ddlMenu.Items.Add(new ListItem("请选择栏目", ""));
            foreach (DataRow dr in sbList.Rows)
            {
                int no_list_len = int.Parse(dr["no_list_len"].ToString());
                string _id = dr["id"].ToString();
                string _title = dr["title"].ToString();
                string _no_list = dr["no_list"].ToString();
                string _has_show_templet = dr["has_show_templet"].ToString();
                if (no_list_len != 1)
                {
                    _title = "├ " + _title;
                    _title = QuareNor.Common.Utils.StringOfChar(no_list_len - 1, "　") + _title;
                }
                ListItem li = new ListItem(_title, _id);
                // Single-page channels are shaded grey; btnUpdate_Click refuses type 3 templates
                // for these same channels.
                if (dr["is_single"].ToString() == "1")
                {
                    li.Attributes.Add("style", "background-color:#BEBEBE;");
                }
                ddlMenu.Items.Add(li);
            }

            TempletInfo model = bllTemplet.GetTempletInfo(infoId);
            ddlMenu.SelectedValue = model.channel_id.ToString();
            ddlType.SelectedValue = model.type.ToString();
            // The type is shown but locked; btnUpdate_Click never reads ddlType, so the stored
            // type is kept.
            ddlType.Enabled = false;
            txtDescription.Text = model.description;
            txtFilePath.Text = model.file_path;
            txtFileName.Text = model.file_name;
            txtFileExtName.Text = model.file_ext_name;
            txtFileCreatePath.Text = model.file_create_path;
            cbxEnable.Checked = model.enable;
            cbxHasSiteMap.Checked = model.has_site_map;
            txtOrder.Text = model.order.ToString();
            txtFilePath.Attributes.Add("ondblclick", "showTemplet();");

            //返回页
            if (hidReferrer.Value.Trim()=="")
            {
                Uri urlReferrer = Request.UrlReferrer;
                if (urlReferrer != null)
                {
                    hidReferrer.Value = urlReferrer.ToString();
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // The record is reloaded and only the form fields are overwritten, so fields the form
            // does not show keep their stored values.
            TempletInfo model = bllTemplet.GetTempletInfo(infoId);
            model.channel_id = int.Parse(ddlMenu.SelectedValue);
            model.description = txtDescription.Text;
            model.file_path = txtFilePath.Text;
            model.file_name = txtFileName.Text;
            model.file_ext_name = txtFileExtName.Text;
            model.file_create_path = txtFileCreatePath.Text;
            model.enable = cbxEnable.Checked;
            model.has_site_map = cbxHasSiteMap.Checked;
            model.order = int.Parse(txtOrder.Text.Trim());
            // A type 3 template may not be attached to a single-page channel. The check runs
            // before Update, so a refused save leaves the record unchanged.
            if (bllChannel.GetObjectString("is_single", "and [id]=" + model.channel_id) == "1" && model.type == 3)
            {
                ShowMessager("<b>[模板模板]</b>--失败，单页栏目不允许添加内容模板！", Type_Message.Error);
                return;
            }
            if (bllTemplet.Update(model))
            {
                string referrer = hidReferrer.Value.Trim();
                string url = Request.Url != null ? Request.Url.ToString() : Request.RawUrl;
                // The page redirects back only when a referrer was captured, the referrer differs
                // from this page's own URL and IsGotoMessager returns false; otherwise the success
                // message is shown.
                if (referrer != "" && referrer != url)
                {
                    if(!IsGotoMessager())
                    {
                        Response.Redirect(referrer);
                        return;
                    }
                }
                ShowMessager("<b>[模板修改]</b>--成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("<b>[模板修改]</b>--失败！", Type_Message.Error);
            }
        }
    }
}
