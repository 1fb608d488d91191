/*
 * Edits one channel chosen by the id query value. On first load BindData fills the parent and
 * model lists, copies the stored channel into the controls, turns its keylist into a JSON object
 * for the page and remembers the referring URL. btnEdit_Click reloads the same channel and
 * overwrites the editable fields. It rebuilds keylist from every posted dat_ field, saves, and
 * then goes to the list, the referrer or a message.
 */
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Channel
{
    public partial class Edit : QuareNor.Cms.Page.AdminPager
    {
        int infoId = 0;
        protected string jsonString = "{}";
        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            // A missing or non-numeric id leaves infoId at 0. The id is read on every request, so
            // a postback saves the same channel that was loaded.
            int.TryParse(Request.QueryString["id"],out infoId);
            if (!IsPostBack)
            {
                BindData();
            }
        }

        //绑定资料
        private void BindData()
        {
            QuareNor.Cms.BLL.Channel bll = new QuareNor.Cms.BLL.Channel();
            System.Data.DataTable dt = bll.GetOrderList("");
            ddlMenu.Items.Clear();
            // Value 0 stands for the root; each real item uses the channel id as its value.
            ddlMenu.Items.Add(new System.Web.UI.WebControls.ListItem("添加为根栏目", "0"));
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                int listLen = int.Parse(dr["no_list_len"].ToString());
                string no = dr["id"].ToString();
                string name = dr["title"].ToString();
                if (listLen == 1)
                {
                    ddlMenu.Items.Add(new System.Web.UI.WebControls.ListItem(name, no));
                }
                else
                {
                    name = "├ " + name;
                    // Deeper rows get a "├ " marker, prefixed by Utils.StringOfChar called with
                    // depth minus one and a full-width space; depth 1 rows stay unmarked.
                    name = QuareNor.Common.Utils.StringOfChar(listLen - 1, "　") + name;
                    ddlMenu.Items.Add(new System.Web.UI.WebControls.ListItem(name, no));
                }
            }

            QuareNor.Cms.BLL.SysModel bllModel = new QuareNor.Cms.BLL.SysModel();
            System.Data.DataTable dtModel = bllModel.GetList("and [enable]=1");
            ddlSysModel.Items.Clear();
            ddlSysModel.Items.Add(new System.Web.UI.WebControls.ListItem("请选择模型", ""));
            foreach (System.Data.DataRow dr in dtModel.Rows)
            {
                ddlSysModel.Items.Add(new System.Web.UI.WebControls.ListItem(dr["name"].ToString(), dr["id"].ToString()));
            }

            ChannelInfo info = bll.GetChannelInfo(infoId);
            txtNo.Text = info.no;
            // Number and parent are shown locked, and btnEdit_Click never writes them, so they
            // keep their stored values.
            txtNo.Enabled = false;
            // The stored parent id must be one of the listed items, or setting SelectedValue
            // throws.
            ddlMenu.SelectedValue = info.parent_id.ToString();
            ddlMenu.Enabled = false;
            txtName.Text = info.title;
            txtTag.Text = info.tag;
            txtOrder.Text = info.order.ToString();
            txtUrl.Text = info.url;
            // The stored model id must be among the enabled models listed above, or setting
            // SelectedValue throws.
            ddlSysModel.SelectedValue = info.sys_model_id.ToString();
            cbxCreateStatic.Checked = info.is_create_static;
            cbxIsZiphtml.Checked = info.is_ziphtml;
            cbxIsSingle.Checked = info.is_single;
            cbxIsFrontShow.Checked = info.is_front_show;
            this.litExtend.Text = info.keyhtml;
            // keylist holds name:value pairs joined by commas. For example "a:1,b:2" becomes
            // {"dat_a":"1","dat_b":"2"}, which matches the dat_ form names read back on save.
            jsonString = info.keylist == "" ? "{}" : "{\"dat_" + info.keylist.Replace(":", "\":\"").Replace(",", "\",\"dat_") + "\"}";
            // The referrer is captured only while the hidden field is empty, so the first page the
            // user came from is kept.
            if (this.hidReferrer.Value.Trim() == "")
            {
                System.Uri ur = Request.UrlReferrer;
                if (ur != null)
                {
                    this.hidReferrer.Value = ur.ToString();
                }
            }
        }
        //修改
        protected void btnEdit_Click(object sender, System.EventArgs e)
        {
            CheckReadOnly();
            QuareNor.Cms.BLL.Channel bll = new QuareNor.Cms.BLL.Channel();
            QuareNor.Cms.Model.ChannelInfo info = bll.GetChannelInfo(infoId);
            info.title = this.txtName.Text.Trim();
            info.tag = this.txtTag.Text.Trim();
            // A non-numeric order is saved as 0.
            int order = 0; int.TryParse(this.txtOrder.Text.Trim(), out order);
            info.order = order;
            info.url = this.txtUrl.Text.Trim();
            // The placeholder item has an empty value, so int.Parse throws unless a model is
            // chosen.
            info.sys_model_id = int.Parse(this.ddlSysModel.SelectedValue);
            info.is_create_static = this.cbxCreateStatic.Checked;
            info.is_ziphtml = this.cbxIsZiphtml.Checked;
            info.is_single = this.cbxIsSingle.Checked;
            info.is_front_show = this.cbxIsFrontShow.Checked;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string key in Request.Form.Keys)
            {
                if (key.StartsWith("dat_"))
                {
                    // The name is everything after the first underscore, so dat_sub_x gives sub_x.
                    string name = key.Substring(key.IndexOf('_') + 1).Trim();
                    // Escaped as in a script string, so the value's own commas and colons
                    // don't split the list.
                    string value = System.Web.HttpUtility.JavaScriptStringEncode(Request.Form[key].Trim()).Replace(",", "\\u002c").Replace(":", "\\u003a");
                    sb.Append(name + ":" + value + ",");
                }
            }

            // The trailing comma is dropped. With no dat_ fields keylist becomes empty, which
            // BindData later shows as {}.
            info.keylist = sb.ToString().TrimEnd(',');
            if (bll.Update(info))
            {
                string ref1 = hidReferrer.Value.Trim();
                string url = this.Request.Url != null ? this.Request.Url.ToString() : this.Request.RawUrl;
                // With no referrer, or one pointing back at this page, the user goes to the list
                // with the base parameters.
                if (ref1 == "" || ref1 == url)
                {
                    Response.Redirect("List.aspx" + GetBaseParams("?"));
                }
                else
                {
                    if (IsGotoMessager())
                    {
                        ShowMessager("栏目修改操作成功!", QuareNor.Cms.Custom.Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(ref1);
                    }
                }
            }
            else
            {
                ShowMessager("栏目修改操作失败!", QuareNor.Cms.Custom.Type_Message.Error);
            }
        }
    }
}
