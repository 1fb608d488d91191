/*
 * Backs an admin page that creates administrator accounts. On first load Page_Load fills the age
 * list and the power list; btnAdd_Click then turns the posted form into an AdminerInfo. It hands
 * that record to Adminer.Add and reports the outcome with ShowMessager. A username that already
 * exists is rejected before any record is built.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using System.Data;

namespace QuareNor.Cms.Web.Admin.Pre_Adminer
{
    public partial class Add : AdminPager
    {
        private Adminer bllAdminer = new Adminer();
        private GroupAdmin bllGroupAdmin = new GroupAdmin();
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                // Offers ages 18 through 99, because the loop stops before 100. Each item's value
                // is the bare number, so the int.Parse of the selected value in btnAdd_Click
                // always gets digits.
                for (int i = 18; i < 100; i++)
                {
                    ListItem li = new ListItem(i.ToString() + "岁", i.ToString());
                    ddlAge.Items.Add(li);
                }

                BindData();
            }
        }

        private void BindData()
        {
            // Clearing first keeps the list from holding duplicates if BindData runs again.
            ddlPower.Items.Clear();
            // The fixed entry with power "0" always comes first, ahead of the groups read from
            // GetPowerList.
            ddlPower.Items.Add(new ListItem("超级管理员", "0"));
            DataTable dt = bllGroupAdmin.GetPowerList();
            foreach (DataRow dr in dt.Rows)
            {
                ddlPower.Items.Add(new ListItem(dr["name"].ToString(), dr["power"].ToString()));
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            string username = txtName.Text.Trim();

            // The check uses the trimmed name, the same value stored below. A duplicate skips
            // straight to the "already exists" message.
            if (!bllAdminer.Exists(username))
            {
                AdminerInfo info = new AdminerInfo();
                info.no = Utils.GetDateTimeCode();
                info.username = username;
                // A blank password falls back to a fixed default. Both branches go through Hasher,
                // so only the hashed form is assigned.
                info.password = (txtPass.Text.Trim() == "") ? bllAdminer.Hasher("888888") : bllAdminer.Hasher(txtPass.Text.Trim());
                info.money = 0;
                info.qq = txtQq.Text.Trim();
                info.email = txtEmail.Text.Trim();
                info.age = int.Parse(ddlAge.SelectedValue.Trim());
                info.logintime = DateTime.MinValue;
                info.sex = int.Parse(ddlSex.SelectedValue);
                info.pic = "none";
                info.power = ddlPower.SelectedValue.Trim();
                info.nickname = "none";
                info.isavailable = 1;

                if (bllAdminer.Add(info))
                {
                    ShowMessager("添加管理员--<b>[" + username + "]</b>--成功！", Type_Message.Ok);
                }
                else
                {
                    ShowMessager("添加管理员--<b>[" + username + "]</b>--失败！", Type_Message.Error);
                }
            }
            else
            {
                ShowMessager("添加管理员失败，--<b>[" + username + "]</b>--已存在！", Type_Message.Error);
            }
        }
    }
}
