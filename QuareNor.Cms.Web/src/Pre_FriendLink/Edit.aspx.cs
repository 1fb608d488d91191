/*
 * Admin edit page for one friend link, identified by the id query value. The id is read on every
 * request because both the first-load binding and the save handler reload the link by it. On first
 * load the page records the referring URL, fills the category list and copies the link's fields
 * into the form. On save it reloads the link, validates the chosen category, overwrites the fields
 * and updates the link. After a successful update it shows a message or returns to the recorded
 * referrer.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_FriendLink
{
    public class Edit : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txtTargetUrl;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected DropDownList ddlMenu;
        protected TextBox txtDescription;
        protected TextBox txtContent;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txtOrder;
        protected Button btnModify;
        protected HiddenField hidNO;
        protected HiddenField hidReferrer;

        private string sid = "";
        FriendLink bllFriendLink = new FriendLink();
        FriendLinkClass bllFriendLinkClass = new FriendLinkClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // 权限检查
            CheckPower();

            // Read before the postback check so that btnModify_Click also has it; both BindData
            // and the click handler pass it to int.Parse, so it must be numeric.
            this.sid = Request.QueryString["id"] == null ? "" : Request.QueryString["id"].Trim();
            if (!Page.IsPostBack)
            {
                // Only the first request records the referrer; later postbacks come from this
                // page, and the hidden field keeps the original value.
                if (this.hidReferrer.Value.Trim() == "")
                {
                    Uri u = this.Request.UrlReferrer;
                    if (u != null)
                    {
                        this.hidReferrer.Value = u.ToString();
                    }
                }
                BindData();
            }
        }

        private void BindData()
        {
            DataTable dtm = bllFriendLinkClass.GetList();
            this.ddlMenu.Items.Clear();
            // The empty first item has value "", so btnModify_Click refuses it if it is left selected.
            this.ddlMenu.Items.Add(new ListItem("请选择所属分类", ""));
            foreach (DataRow dr in dtm.Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();
                ListItem li = new ListItem(name, id);
                this.ddlMenu.Items.Add(li);
            }

            FriendLinkInfo fli = bllFriendLink.GetFriendLinkInfo(int.Parse(this.sid));

            // The link's stored class id must be one of the category ids listed above for the
            // selection to apply.
            this.ddlMenu.SelectedValue = fli.class_id.ToString();
            this.txtTargetUrl.Text = fli.target_url;
            this.txtDescription.Text = fli.description;
            this.txtContent.Text = fli.text;
            this.txtOrder.Text = fli.order.ToString();
            if (this.hidReferrer.Value.Trim() == "")
            {
                Uri u = this.Request.UrlReferrer;
                if (u != null)
                {
                    this.hidReferrer.Value = u.ToString();
                }
            }
        }

        protected void btnModify_Click(object sender, EventArgs e)
        {
            // 权限设置：读写删除权限
            CheckReadOnly();

            FriendLinkInfo fli = bllFriendLink.GetFriendLinkInfo(int.Parse(this.sid));
            int order = 0;
            // A blank or non-numeric order leaves order at 0.
            int.TryParse(this.txtOrder.Text.Trim(), out order);

            fli.target_url = this.txtTargetUrl.Text.Trim();
            int classId;
            // Returning here leaves the stored link unchanged, because Update is never reached.
            if (!int.TryParse(this.ddlMenu.SelectedValue, out classId))
            {
                ShowMessager("请选择所属分类!", Type_Message.Error);
                return;
            }
            fli.class_id = classId;
            fli.description = this.txtDescription.Text.Trim();
            fli.text = this.txtContent.Text.Trim();
            fli.order = order;

            if (bllFriendLink.Update(fli))
            {//修改成功 
                string u1 = this.hidReferrer.Value.Trim();
                string u2 = this.Request.Url != null ? this.Request.Url.ToString() : this.Request.RawUrl;
                // No referrer, or a referrer equal to this page, ends with a message instead of a
                // redirect.
                if (u1 == "" || u1 == u2)
                {
                    this.ShowMessager("修改链接成功!", Type_Message.Ok);
                }
                else
                {
                    if (this.IsGotoMessager())
                    { // 判断从提示页面转向
                        this.ShowMessager("修改链接成功!", Type_Message.Ok);
                    }
                    else
                    {
                        this.Response.Redirect(u1); // 从来源页面转向
                    }
                }
            }
            else
            {//失败
                this.ShowMessager("修改链接失败!", Type_Message.Error);
            }
        }
    }
}
