/*
 * Creates a channel under a chosen parent or at the root. On the first GET, the parent drop-down
 * is filled with all channels as an indented tree, and a positive pid fixes it to that parent. The
 * model drop-down lists the enabled models. On submit, the handler rejects an index containing an
 * underscore and derives the channel's path string and depth from the parent. It also checks that
 * the chosen model supports static generation when that option is ticked, then saves and redirects
 * to the channel list.
 */
using System;
using System.Data;
using QuareNor.Cms.Custom;
using System.Web.UI.WebControls;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Channel
{
    public class Add : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlMenu;
        protected global::System.Web.UI.WebControls.TextBox txtNo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator8;
        protected global::System.Web.UI.WebControls.TextBox txtOrder;
        protected global::System.Web.UI.WebControls.TextBox txtTag;
        protected global::System.Web.UI.WebControls.TextBox txtUrl;
        protected global::System.Web.UI.WebControls.DropDownList ddlSysModel;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.CheckBox cbxCreateStatic;
        protected global::System.Web.UI.WebControls.CheckBox cbxIsZiphtml;
        protected global::System.Web.UI.WebControls.CheckBox cbxIsSingle;
        protected global::System.Web.UI.WebControls.CheckBox cbxIsFrontShow;
        protected global::System.Web.UI.WebControls.Button btnAdd;

        /// <summary>
        /// Set only on the first GET, from pid, and read only by BindData. The submit handler takes
        /// the parent from ddlMenu instead.
        /// </summary>
        private int parentId = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                int.TryParse(Request.QueryString["pid"], out parentId);
                BindData();
            }
        }
        private void BindData()
        {
            var temp = new QuareNor.Cms.BLL.Channel().GetOrderList("");
            ddlMenu.Items.Clear();
            ddlMenu.Items.Add(new ListItem("添加为根栏目", "0"));
            foreach (DataRow dr in temp.Rows)
            {
                int n = int.Parse(dr["no_list_len"].ToString());
                string id = dr["id"].ToString();
                string Title = dr["title"].ToString();
                // Depth 1 items are added as they are. Deeper items get "├ " and n - 1 full-width
                // spaces, so depth 2 is indented by one.
                if (n == 1)
                {
                    ddlMenu.Items.Add(new ListItem(Title, id));
                    continue;
                }
                Title = "├ " + Title;
                Title = QuareNor.Common.Utils.StringOfChar(n - 1, "　") + Title;
                ddlMenu.Items.Add(new ListItem(Title, id));
            }
            // A pid of 0, or one that cannot be parsed, leaves the list enabled with the root item
            // selected.
            if (parentId > 0)
            {
                ddlMenu.SelectedValue = parentId.ToString();
                ddlMenu.Enabled = false;
            }

            var temp2 = new QuareNor.Cms.BLL.SysModel().GetList("and [enable]=1");
            ddlSysModel.Items.Clear();
            ddlSysModel.Items.Add(new ListItem("请选择模型", ""));
            foreach (DataRow dr in temp2.Rows)
            {
                ddlSysModel.Items.Add(new ListItem(dr["name"].ToString(), dr["id"].ToString()));
            }
        }
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            var bll = new QuareNor.Cms.BLL.Channel();

            string no = txtNo.Text.Trim();
            // no_list joins the indexes along the path with '_', so an underscore inside an index
            // would be read as a level break.
            if (no.IndexOf('_') >= 0)
            {
                ShowMessager("栏目索引不能包含下划线!", Type_Message.Error);
                return;
            }

            string no_list = "";
            int parent_id = int.Parse(ddlMenu.SelectedValue);
            int no_list_len = 1;
            // For a parent whose no_list is "news_" with no_list_len 1, index "sport" gives
            // no_list "news_sport_" and depth 2. At the root, the same index gives "sport_" and
            // depth 1.
            if (parent_id > 0)
            {
                var model = bll.GetChannelInfo(parent_id);
                no_list = model.no_list + no + "_";
                no_list_len = model.no_list_len + 1;
                parent_id = model.id;
            }
            else
            {
                no_list = no + "_";
            }

            // Static generation needs the model to have all five listed columns. The check runs
            // before the insert, so no channel is saved when it fails.
            if (cbxCreateStatic.Checked)//如果生成静态
            {
                if (!new QuareNor.Cms.BLL.Article().ExistsColumn(int.Parse(ddlSysModel.SelectedValue), "create_path,pagename,prevpage,nextpage,extname"))
                {
                    ShowMessager("该模型没有必须生成静态的字段create_path,pagename,prevpage,nextpage,extname！", Type_Message.Error);
                    return;
                }
            }
            QuareNor.Cms.Model.ChannelInfo info = new QuareNor.Cms.Model.ChannelInfo();
            info.no = no;
            info.title = txtName.Text.Trim();
            info.tag = txtTag.Text.Trim();
            info.no_list = no_list;
            info.parent_id = parent_id;
            info.no_list_len = no_list_len;
            info.order = int.Parse(txtOrder.Text.Trim());
            // A new channel starts with no children.
            info.has_sub = false;
            info.url = txtUrl.Text.Trim();
            info.sys_model_id = int.Parse(ddlSysModel.SelectedValue);
            info.is_create_static = cbxCreateStatic.Checked;
            info.is_ziphtml = cbxIsZiphtml.Checked;
            info.is_single = cbxIsSingle.Checked;
            info.is_front_show = cbxIsFrontShow.Checked;
            // A false return from Add is reported to the user as an existing channel name.
            if (!bll.Add(info))
            {
                ShowMessager("添加栏目失败,栏目类名已存在!", Type_Message.Error);
                return;
            }
            Response.Redirect("List.aspx" + GetBaseParams("?"));
        }
    }
}
