/*
 * Backs an admin page that adds, edits or deletes a forum section, with the "t" query value
 * picking the action and "id" naming a section. Page_Load checks power and reads both values into
 * the type and infoId fields. It then sets the button caption, or deletes the section and returns,
 * or rejects an unknown action. On first load, when the forum is installed, BindData fills the
 * parent and grade dropdowns and, for edit, copies the stored section into the form. On submit,
 * btnUpdate_Click builds a SectionInfo from the form, or reloads one, and saves it through the
 * shared bllSection.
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
using QuareNor.Cms.BLL;
using QuareNor.App.Bbs.Model;
using QuareNor.App.Bbs.BLL;
using QuareNor.App.UCenter.BLL;

namespace QuareNor.App.Bbs.Web
{
    public partial class SetSection : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// 页面加载方法
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //检查权限
            CheckPower();

            //request data
            this.infoId = Request.QueryString["id"] == null ? 0 : int.Parse(Request.QueryString["id"].Trim());
            // A missing "t" gives an empty type, which falls to the default branch and stops the
            // page there.
            this.type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            // Only "add" and "edit" get past this switch to the binding step; "delete" and unknown
            // values return early.
            switch (type)
            {
                case "add":
                    btnUpdate.Text = " 添加 ";
                    break;
                case "edit":
                    btnUpdate.Text = " 修改 ";
                    break;
                case "delete":
                    // Deletion happens directly on page load, with no button click needed; infoId
                    // is 0 when "id" is absent.
                    if (this.bllSection.Delete(infoId))
                    {
                        // Response.Redirect with its default argument ends the request, so nothing
                        // after it runs on success.
                        Response.Redirect("./Manage.aspx" + GetBaseParams("?")); //成功直接跳至栏目管理页
                    }
                    else
                    {
                        ShowMessager("删除栏目失败，请从正确路径入口！", Type_Message.Error);
                    }
                    return;
                default:
                    ShowMessager("设置栏目失败，请从正确路径入口！", Type_Message.Error);
                    return;
            }

            //页面初始化
            if (!IsPostBack)
            {
                //检查程序是否已安装
                if (BbsConfig.assSetuped)
                {
                    //绑定数据源
                    this.BindData();
                }
                else
                {   //输出提示
                    // Binding is skipped here, so every dropdown stays empty.
                    ShowMessager("您未安装论坛系统，请先安装后再使用！", Type_Message.Error);
                }
            }
        }

        /// <summary>
        /// 绑定下拉列表框
        /// </summary>
        private void BindData()
        {
            //没有父栏目的栏目选项
            ddlChannel.Items.Add(new ListItem("不选择栏目", "0"));

            //父类栏目
            DataTable dt = this.bllSection.GetViewList();
            // Only top-level rows (parent_id "0") are selectable, with their id as the value.
            // Child rows are shown greyed and disabled with value "0", so the parent can only be a
            // top-level section or "none". For example, id 5 / parent 0 / "News" gives item
            // "News"="5", while id 7 / parent 5 gives a disabled "├ …"="0".
            foreach (DataRow row in dt.Rows)
            {
                if (row["parent_id"].ToString() == "0")
                {
                    ListItem item = new ListItem(row["title"].ToString(), row["id"].ToString());
                    ddlChannel.Items.Add(item);
                }
                else
                {
                    ListItem item = new ListItem("├ " + row["title"].ToString(), "0");
                    item.Attributes.Add("style", "background-color:#BEBEBE;");
                    item.Attributes.Add("disabled", "disabled");
                    ddlChannel.Items.Add(item);
                }
            }

            //会员等级
            DataTable dt2 = new UGrade().GetList();
            // The same name/value pair goes into all four permission lists, so each lists every
            // grade in the same order.
            foreach (DataRow row in dt2.Rows)
            {
                this.ddlUser_add_grade.Items.Add(new ListItem(row["grade_name"].ToString(), row["grade"].ToString()));
                this.ddlUser_del_grade.Items.Add(new ListItem(row["grade_name"].ToString(), row["grade"].ToString()));
                this.ddlUser_look_grade.Items.Add(new ListItem(row["grade_name"].ToString(), row["grade"].ToString()));
                this.ddlUser_upt_grade.Items.Add(new ListItem(row["grade_name"].ToString(), row["grade"].ToString()));
            }

            // Without an id the form stays blank, and each dropdown keeps its first item selected.
            if (infoId > 0)
            {
                SectionInfo info = this.bllSection.GetSectionInfo(infoId);
                if (this.type == "add")
                {   //设置为当前栏目下级
                    // For add, the given id is preselected as the parent of the new section;
                    // SelectedValue must match a value already added above.
                    ddlChannel.SelectedValue = info.id.ToString();
                }
                if (this.type == "edit")
                {   //设置为修改状态
                    // A parent_id of 0 selects the "no section" item added first in this method.
                    ddlChannel.SelectedValue = info.parent_id.ToString();
                    txtOrder.Text = info.order.ToString();
                    txtTitle.Text = info.title;
                    txtKeywords.Text = info.keywords;
                    txtUserNames.Text = info.user_names;
                    txtDescription.Text = info.description;
                    ddlUser_add_grade.SelectedValue = info.user_add_grade.ToString();
                    ddlUser_del_grade.SelectedValue = info.user_del_grade.ToString();
                    ddlUser_look_grade.SelectedValue = info.user_look_grade.ToString();
                    ddlUser_upt_grade.SelectedValue = info.user_upt_grade.ToString();
                    // The stored ints are matched against the radio items by their string form.
                    rblMsg_lock.SelectedValue = info.msg_locked.ToString();
                    rblImage_lock.SelectedValue = info.image_locked.ToString();
                }
            }
        }

        /// <summary>
        /// 设置论坛栏目
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">侦听事件</param>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // {0} takes the action and {1} the result; for example "修改" and "成功" give "修改论坛栏目成功！".
            string msg = "{0}论坛栏目{1}！";
            SectionInfo info = null;
            Type_Message level = Type_Message.Unknown;
            try
            {
                // Every type other than "add" takes the edit branch; Page_Load only lets "add" and
                // "edit" reach this handler.
                if (this.type == "add")
                {   //添加
                    info = new SectionInfo();
                    info.parent_id = int.Parse(this.ddlChannel.SelectedValue);
                    info.title = this.txtTitle.Text.Trim();
                    // Non-numeric order text throws FormatException here, which the general catch
                    // below turns into an error message.
                    info.order = int.Parse(this.txtOrder.Text.Trim());
                    info.keywords = this.txtKeywords.Text.Trim();
                    info.user_names = this.txtUserNames.Text.Trim();
                    info.description = this.txtDescription.Text.Trim();
                    // last_topic_time is set only when adding; editing keeps the stored value.
                    info.last_topic_time = System.DateTime.Now;
                    info.user_add_grade = int.Parse(this.ddlUser_add_grade.SelectedValue.Trim());
                    info.user_del_grade = int.Parse(this.ddlUser_del_grade.SelectedValue.Trim());
                    info.user_look_grade = int.Parse(this.ddlUser_look_grade.SelectedValue.Trim());
                    info.user_upt_grade = int.Parse(this.ddlUser_upt_grade.SelectedValue.Trim());
                    info.msg_locked = int.Parse(this.rblMsg_lock.SelectedValue.Trim());
                    info.image_locked = int.Parse(this.rblImage_lock.SelectedValue.Trim());
                    // A successful add redirects away, so no message is shown for it.
                    if (this.bllSection.Add(info))
                    {
                        Response.Redirect("./Manage.aspx" + GetBaseParams("?")); //成功直接跳至栏目管理页
                    }
                    else
                    {
                        msg = string.Format(msg, "添加", "失败");
                        level = Type_Message.Error;
                    }
                }
                else
                {   //修改
                    // Editing reloads the stored section and overwrites only the fields the form
                    // holds, so other stored values survive.
                    info = this.bllSection.GetSectionInfo(this.infoId);
                    info.parent_id = int.Parse(this.ddlChannel.SelectedValue);
                    info.title = this.txtTitle.Text.Trim();
                    info.order = int.Parse(this.txtOrder.Text.Trim());
                    info.keywords = this.txtKeywords.Text.Trim();
                    info.user_names = this.txtUserNames.Text.Trim();
                    info.description = this.txtDescription.Text.Trim();
                    info.description = this.txtDescription.Text.Trim();
                    info.user_add_grade = int.Parse(this.ddlUser_add_grade.SelectedValue.Trim());
                    info.user_del_grade = int.Parse(this.ddlUser_del_grade.SelectedValue.Trim());
                    info.user_look_grade = int.Parse(this.ddlUser_look_grade.SelectedValue.Trim());
                    info.user_upt_grade = int.Parse(this.ddlUser_upt_grade.SelectedValue.Trim());
                    info.msg_locked = int.Parse(this.rblMsg_lock.SelectedValue.Trim());
                    info.image_locked = int.Parse(this.rblImage_lock.SelectedValue.Trim());
                    if (this.bllSection.Update(info))
                    {   //成功
                        msg = string.Format(msg, "修改", "成功");
                        level = Type_Message.Ok;
                    }
                    else
                    {   //失败
                        msg = string.Format(msg, "修改", "失败");
                        level = Type_Message.Error;
                    }
                }
            }
            catch (System.Threading.ThreadAbortException) { throw; } //添加成功后的跳转
            catch (Exception ex)
            {
                // Any other exception replaces the template with its own message.
                msg = "栏目设置失败->" + ex.Message;
                level = Type_Message.Error;
            }

            //输出提示
            ShowMessager(msg, level);
        }

        /// <summary>
        /// A single business-object instance per page request, used by the delete, the binding and
        /// the save.
        /// </summary>
        private QuareNor.App.Bbs.BLL.Section bllSection = new QuareNor.App.Bbs.BLL.Section();
        /// <summary>
        /// Page_Load always overwrites this from the query before BindData or the click handler
        /// reads it.
        /// </summary>
        private string type = "add";
        /// <summary>
        /// Stays 0 when "id" is absent, which BindData treats as "no section to preselect or load".
        /// </summary>
        private int infoId = 0;
    }
}
