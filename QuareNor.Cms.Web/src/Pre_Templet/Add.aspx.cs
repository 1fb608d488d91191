/*
 * Admin form that creates a template record for a channel. On first load it fills a channel
 * dropdown as an indented tree and greys out single-page channels. When the cid query value is
 * positive, it preselects that channel and locks the dropdown. On submit it copies the form fields
 * into a TempletInfo and refuses type 3 when the chosen channel's is_single is "1". It then saves
 * the record and redirects to the list page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
    /// <summary>
    /// 添加模板
    /// </summary>
    public partial class Add : AdminPager
    {

        private Templet bllTemplet=new Templet();
        private Channel bllChannel = new Channel();
        /// <summary>
        /// Set only on first load; TryParse leaves it 0 when cid is missing or not an integer.
        /// </summary>
        private int channelId = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                int.TryParse(Request.QueryString["cid"], out channelId);
                BindData();
            }
        }

        //绑定栏目菜单
        private void BindData()
        {
            DataTable dt = bllChannel.GetMenuList("");
            ddlMenu.Items.Clear();
            ddlMenu.Items.Add(new ListItem("请选择栏目", ""));
            int len;
            string id;
            string title;
            string html_list;
            string html_show;
            ListItem item;
            foreach (DataRow dr in dt.Rows)
            {
                len = int.Parse(dr["no_list_len"].ToString());
                id = dr["id"].ToString();
                title = dr["title"].ToString();
                html_list = dr["no_list"].ToString();
                html_show = dr["has_show_templet"].ToString();

                // no_list_len acts as nesting depth: depth 1 is shown bare, and depth 3 becomes
                // two full-width spaces, then "├ ", then the title.
                if (len != 1)
                {
                    title = "├ " + title;
                    title = Utils.StringOfChar(len - 1, "　") + title;
                }
                item = new ListItem(title, id);

                // Single-page channels stay selectable but get a grey background.
                if (dr["is_single"].ToString() == "1")
                {
                    item.Attributes.Add("style", "background-color:#BEBEBE;");
                }
                ddlMenu.Items.Add(item);

            }
            // Only a positive cid locks the choice; 0 leaves the dropdown open.
            if (channelId > 0)
            {
                ddlMenu.SelectedValue = channelId.ToString();
                ddlMenu.Enabled = false;
            }
            // Double-clicking the path box calls the client-side showTemplet().
            txtFilePath.Attributes.Add("ondblclick", "showTemplet();");
        }


        //添加模板
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            TempletInfo model = new TempletInfo();
            model.channel_id = int.Parse(ddlMenu.SelectedValue);
            model.type = int.Parse(ddlType.SelectedValue);
            model.description = txtDescription.Text;
            model.file_path = txtFilePath.Text;
            model.file_name = txtFileName.Text;
            model.file_ext_name = txtFileExtName.Text;
            model.file_create_path = txtFileCreatePath.Text;
            model.enable = cbxEnable.Checked;
            model.has_site_map = cbxHasSiteMap.Checked;
            // The order box must hold integer text once trimmed.
            model.order = int.Parse(txtOrder.Text.Trim());
            // A second lookup reads is_single for the chosen channel and compares it with the
            // string "1"; type 3 is refused for such channels before anything is saved.
            if (bllChannel.GetObjectString("is_single", "and [id]=" + model.channel_id) == "1" && model.type == 3)
            {
                ShowMessager("<b>[添加模板]</b>--失败，单页栏目不允许添加内容模板！", Type_Message.Error);
                return;
            }
            // On failure the user stays on the form with a message; only success redirects.
            if (bllTemplet.Add(model) == false)
            {
                ShowMessager("<b>[添加模板]</b>--失败！", Type_Message.Error);
                return;
            }
            Response.Redirect("./List.aspx" + GetBaseParams("?"));
        }

    }
}
