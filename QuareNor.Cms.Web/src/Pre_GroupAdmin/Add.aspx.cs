/*
 * Admin page that creates an administrator group from a page-permission checklist, the enabled
 * system models and the active data forms. On first load the repeater lists every permission page
 * and inserts a group heading whenever the group name changes. The two checkbox lists are filled
 * from the database at the same time. On submit the checked entries are joined into comma-wrapped
 * id strings. A new group is then saved with a generated power code, the read-only flag and a
 * default menu script, and it is only saved when at least one page is checked.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_GroupAdmin
{
    public class Add : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txtName;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RadioButtonList rblBasePower;
        protected CheckBoxList cbxSysModelIdList;
        protected CheckBoxList cbxFormIdList;
        protected Repeater rptAdmin;
        protected Button btnAdd;

        GroupAdmin curGroupAdmin = new GroupAdmin();
        GroupPages curGroupPages = new GroupPages();
        /// <summary>
        /// Group name of the previously bound repeater row; ItemDataBound compares each row with it
        /// to decide whether to emit a heading, so rows must arrive grouped by group_name.
        /// </summary>
        private string groupName = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // 检查权限
            CheckPower();

            if (!Page.IsPostBack)
            {
                rptAdmin_bind();
            }
        }

        //绑定数据
        private void rptAdmin_bind()
        {
            DataTable ds = curGroupPages.GetList();

            this.rptAdmin.DataSource = ds;
            this.rptAdmin.DataBind();

            // 系统模型列表绑定
            SysModel bllSysModel = new SysModel();
            // Only enabled system models are offered; the text is an extra condition passed to
            // GetList.
            DataTable sysModelList = bllSysModel.GetList(" and [enable]=1");
            foreach (DataRow dr in sysModelList.Rows)
            {
                cbxSysModelIdList.Items.Add(new ListItem(dr["name"].ToString(), dr["id"].ToString()));
            }

            // 表单定义列表绑定
            DataForm bllDataForm = new DataForm();
            // Only data forms with state 1 are offered.
            DataTable dataFormList = bllDataForm.GetList(" and [state]=1");
            foreach (DataRow dr in dataFormList.Rows)
            {
                cbxFormIdList.Items.Add(new ListItem(dr["title"].ToString(), dr["id"].ToString()));
            }
        }

        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data row and are skipped.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litTitle = (Literal)e.Item.FindControl("litTitle");
                CheckBox Code_list = (CheckBox)e.Item.FindControl("Code_list");
                HiddenField hidCodeno = (HiddenField)e.Item.FindControl("hidCodeno");

                DataRowView rowv = (DataRowView)e.Item.DataItem;
                string g = rowv["group_name"].ToString();
                if (this.groupName != g)
                {
                    // Closes the current list, writes the group name as its own heading list and
                    // opens a new list for the pages that follow. For example, rows in groups A,
                    // A, B get headings before the first and third rows only.
                    litTitle.Text = "</ul><ul class='codelist'><li><b>" + g + "</b></li></ul><ul class='codelist'>";
                }
                else
                {
                    litTitle.Text = "";
                }
                this.groupName = g;
                Code_list.Text = rowv["page_name"].ToString();
                hidCodeno.Value = rowv["code_no"].ToString();
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // 权限检查：读写删除权限
            CheckReadOnly();

            int i = 0;
            StringBuilder builder = new StringBuilder();
            // Every id list starts and ends with a comma, so codes 101 and 205 give ",101,205,",
            // and a lone "," means nothing was checked.
            builder.Append(",");
            for (int ii = 0; ii < rptAdmin.Items.Count; ii++)
            {
                CheckBox Code_list = (CheckBox)rptAdmin.Items[ii].FindControl("Code_list");
                HiddenField hidCodeno = (HiddenField)rptAdmin.Items[ii].FindControl("hidCodeno");

                if (Code_list.Checked)
                {
                    builder.Append(hidCodeno.Value.Trim() + ",");
                    i++;
                }
            }
            // Without any checked page no group is created, and the same failure message as a
            // failed Add is shown.
            if (builder.ToString() != ",")
            {
                // 后台系统模块权限串构建
                StringBuilder builderSysModel = new StringBuilder();
                int ncount = this.cbxSysModelIdList.Items.Count;
                builderSysModel.Append(",");
                for (int ii = 0; ii < ncount; ii++)
                {
                    // An empty model or form selection is still saved as ",".
                    if (cbxSysModelIdList.Items[ii].Selected) builderSysModel.Append(cbxSysModelIdList.Items[ii].Value + ",");
                }

                // 表单定制信息权限串构建
                StringBuilder builderDataForm = new StringBuilder();
                ncount = this.cbxFormIdList.Items.Count;
                builderDataForm.Append(",");
                for (int ii = 0; ii < ncount; ii++)
                {
                    if (cbxFormIdList.Items[ii].Selected) builderDataForm.Append(cbxFormIdList.Items[ii].Value + ",");
                }

                GroupAdminInfo m = new GroupAdminInfo();
                // The group's power key comes from Utils.GetDateTimeCode, not from user input.
                m.power = Common.Utils.GetDateTimeCode();
                m.name = txtName.Text.Trim();
                // Radio value "1" marks the group read-only.
                m.page_readonly = this.rblBasePower.SelectedValue == "1";
                m.code_no_list = builder.ToString();
                m.menu_json = GetMemuDefault();
                m.sys_model_idlist = builderSysModel.ToString();
                m.form_idlist = builderDataForm.ToString();

                if (curGroupAdmin.Add(m))
                {
                    // i is the number of checked pages, reported in the message.
                    ShowMessager("已添加<b>" + i + "</b>个页面！", Type_Message.Ok);
                }
                else
                {
                    ShowMessager("添加失败！", Type_Message.Error);
                }
            }
            else
            {
                ShowMessager("添加失败！", Type_Message.Error);
            }
        }


        // 获取最新菜单结构
        private string GetMemuDefault()
        {
            // Returns JavaScript text rather than JSON: it declares currTab, set to the dashboard
            // tab, and a menu object with dashboard and core tabs. The dashboard tab repeats the
            // two content entries with parent core, pointing at the same URLs as the core tab's
            // own children.
            StringBuilder builder = new StringBuilder();
            
            builder.AppendLine("/* 当前所在选项卡 */");
            builder.AppendLine("var currTab = 'dashboard';");
            builder.AppendLine("/* 菜单列表 */");
            builder.AppendLine("var menu = {");
            builder.AppendLine("    \"dashboard\": {");
            builder.AppendLine("        \"text\": \"控制台\",");
            builder.AppendLine("        \"subtext\": \"常用操作\",");
            builder.AppendLine("        \"default\": \"admin_welcome\",");
            builder.AppendLine("        \"children\": {");
            builder.AppendLine("            \"admin_welcome\": { \"text\": \"帮助信息\", \"url\": \"./Info.aspx\" },");
            builder.AppendLine("            \"smi_add_data\": { \"parent\": \"core\", \"text\": \"内容入口\", \"url\": \"./Article/Enter.aspx?msg=1\" },");
            builder.AppendLine("            \"smi_article_list\": { \"parent\": \"core\", \"text\": \"内容管理\", \"url\": \"./Article/List.aspx\" }");
            builder.AppendLine("        }");
            builder.AppendLine("    },");
            builder.AppendLine("    \"core\": {");
            builder.AppendLine("        \"text\": \"内容\",");
            builder.AppendLine("        \"default\": \"smi_article_list\",");
            builder.AppendLine("        \"children\": {");
            builder.AppendLine("            \"smi_add_data\": { \"text\": \"内容入口\", \"url\": \"./Article/Enter.aspx?msg=1\" },");
            builder.AppendLine("            \"smi_article_list\": { \"text\": \"内容管理 \", \"url\": \"./Article/List.aspx\" }");
            builder.AppendLine("        }");
            builder.AppendLine("    }");
            builder.AppendLine("};  ");

            return builder.ToString();
        }
    }
}
