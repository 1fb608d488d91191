/*
 * Admin edit page for one administrator account. On first load it fills the role list, the age
 * list and the profile fields from the record named by the username query value. On submit it
 * reloads that record, overwrites the editable fields and saves it. The account name is shown
 * read-only, and the submit handler reads it back from that text box rather than from the name
 * field. After a successful save the page either shows a message or redirects to the page the
 * editor came from.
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
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Adminer
{
    public class Edit : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txtName;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected TextBox txtPass;
        protected TextBox txtQq;
        protected TextBox txtEmail;
        protected DropDownList ddlAge;
        protected DropDownList ddlSex;
        protected DropDownList ddlPower;
        protected HiddenField hidReferrer;
        protected Button btnUpdate;

        private Adminer bllAdminer = new Adminer();
        private GroupAdmin bllGroupAdmin = new GroupAdmin();
        /// <summary>
        /// Filled from the query string only on the first, non-postback request; on a postback the
        /// new page instance leaves it empty, which is why btnUpdate_Click takes the name from
        /// txtName instead.
        /// </summary>
        private string name = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // 权限检查
            CheckPower();

            if (!Page.IsPostBack)
            {
                name = Request.QueryString["username"] == null ? "" : Request.QueryString["username"].Trim();
                BindData();
            }
        }

        private void BindData()
        {
            this.ddlPower.Items.Clear();
            // Value "0" is offered as the super-administrator role, ahead of the group roles
            // returned by GetPowerList.
            this.ddlPower.Items.Add(new ListItem("超级管理员", "0"));
            DataTable dt = bllGroupAdmin.GetPowerList();
            foreach (DataRow dr in dt.Rows)
            {
                this.ddlPower.Items.Add(new ListItem(dr["name"].ToString(), dr["power"].ToString()));
            }

            AdminerInfo ai = bllAdminer.GetAdminerInfo(name);

            // The stored power must match one of the item values added above for this selection to
            // apply.
            this.ddlPower.SelectedValue = ai.power;

            // Ages 18 to 99 are offered; the stored age must fall in that range to match an item.
            for (int x = 18; x < 100; x++)
            {
                ListItem li = new ListItem(x.ToString() + "岁", x.ToString());
                this.ddlAge.Items.Add(li);
            }
            this.ddlAge.SelectedValue = ai.age.ToString();

            this.txtName.Text = ai.username;
            this.txtName.Enabled = false;
            this.txtQq.Text = ai.qq;
            this.txtEmail.Text = ai.email;
            this.ddlSex.SelectedValue = ai.sex.ToString();

            // The referrer is captured once and kept in the hidden field, so postbacks, whose
            // referrer is this page itself, do not overwrite it.
            if (this.hidReferrer.Value.Trim() == "")
            {
                Uri u = this.Request.UrlReferrer;
                if (u != null)
                {
                    this.hidReferrer.Value = u.ToString();
                }
            }
        }


        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // 权限设置：读写删除权限
            CheckReadOnly();

            string name = this.txtName.Text.Trim();
            AdminerInfo m = bllAdminer.GetAdminerInfo(name);
            // A blank password box keeps the stored hash; otherwise the trimmed text is hashed by
            // Hasher before it is saved.
            m.password = this.txtPass.Text.Trim() != "" ? this.bllAdminer.Hasher(this.txtPass.Text.Trim()) : m.password;
            // Money is reset to 0 on every save from this page.
            m.money = 0;
            m.qq = this.txtQq.Text.Trim();
            m.email = this.txtEmail.Text.Trim();
            m.age = int.Parse(this.ddlAge.SelectedValue.Trim());
            m.sex = int.Parse(this.ddlSex.SelectedValue);
            m.power = this.ddlPower.SelectedValue.Trim();
            if (bllAdminer.Update(m))
            {
                string u1 = this.hidReferrer.Value.Trim();
                string u2 = this.Request.Url != null ? this.Request.Url.ToString() : this.Request.RawUrl;

                // With no recorded referrer, or one equal to the current URL, there is nowhere
                // else to return to, so a message is shown instead of a redirect.
                if (u1 == "" || u1 == u2)
                {
                    this.ShowMessager("修改管理员--<b>[" + name + "]</b>--成功！", Type_Message.Ok);
                }
                else
                {
                    if (this.IsGotoMessager())
                    { // 判断从提示页面转向
                        this.ShowMessager("修改管理员--<b>[" + name + "]</b>--成功！", Type_Message.Ok);
                    }
                    else
                    {
                        this.Response.Redirect(u1); // 从来源页面转向
                    }
                }
            }
            else
            {
                this.ShowMessager("修改管理员--<b>[" + name + "]</b>--失败！", Type_Message.Error);
            }
        }
    }
}
