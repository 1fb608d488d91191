/*
 * Serves the admin form that creates or edits a forum section. On every request Page_Load calls
 * CheckPower, reads the id and the mode t from the query string, and labels the button. Only on
 * the first request, and only if the admin's model passes BbsConfig.ExistId, does InitData prefill
 * the form in edit mode. btnUpdate_Click builds a new SectionInfo or reloads the stored one,
 * copies the six form fields into it and saves it through Section. A successful add redirects to
 * Admin.aspx; every other outcome ends in ShowMessager.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using QuareNor.Common;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.App.Bbs.BLL;

namespace QuareNor.App.Bbs.Web
{
    public partial class SetBbs : AdminPager
    {
        /// <summary>
        /// 论坛版块BLL
        /// </summary>
        Section bllSection = new Section();

        /// <summary>
        /// Overwritten in every Page_Load from the t query value, where a missing t becomes an
        /// empty string, so the initial add is never what the code reads.
        /// </summary>
        string type = "add";//add or edit
        /// <summary>
        /// Used as channel_id for a new section, but as the lookup id passed to GetSectionInfo in
        /// edit mode.
        /// </summary>
        int sid = 0;//栏目id

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // int.Parse runs outside any try, so a non-numeric id throws here; padding is trimmed
            // first, so ?id= 12 gives 12.
            sid = Request.QueryString["id"] == null ? 0 : int.Parse(Request.QueryString["id"].Trim());
            type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            switch (type)
            {
                case "add":
                    this.btnUpdate.Text = " 添加 ";
                    break;
                case "edit":
                    this.btnUpdate.Text = " 修改 ";
                    break;
                default:
                    ShowMessager("字段绑定失败，请从正确路径入口！", MessageType.Error);
                    break;
            }
            // Prefilling only on the first request keeps a postback from replacing the values the
            // admin just typed before btnUpdate_Click reads them.
            if (!IsPostBack)
            {
                if (BbsConfig.ExistId(adminer.sys_model_id)) {
                    InitData();
                } else {
                    ShowMessager("当前模型不是论坛模型！", MessageType.Error);
                }
            }
        }

        void InitData() {
            if (type == "edit") {
                SectionInfo model = bllSection.GetSectionInfo(adminer.sys_model_id, sid);
                txtUserNames.Text = model.user_names;
                txtDescription.Text = model.description;
                txtUser_add_grade.Text = model.user_add_grade.ToString();
                txtUser_del_grade.Text = model.user_del_grade.ToString();
                txtUser_look_grade.Text = model.user_look_grade.ToString();
                txtUser_upt_grade.Text = model.user_upt_grade.ToString();
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e) {
            string showstr = "{0}论坛栏目{1}！";
            SectionInfo model = null;
            MessageType type_ = MessageType.Unknown;
            try
            {
                // Only the exact value add creates a section; any other t, including the empty
                // string, takes the update path.
                if (this.type == "add")
                {
                    model = new SectionInfo();
                    model.sys_model_id = adminer.sys_model_id;
                    model.channel_id = sid;
                    model.user_names = this.txtUserNames.Text.Trim();
                    model.description = this.txtDescription.Text.Trim();
                    // A new section has its latest-topic time set to now; the edit branch keeps
                    // the stored time.
                    model.last_topic_time = DateTime.Now;
                    // Each grade must parse as an int. Empty or non-numeric text throws
                    // FormatException before Add is reached, and the catch below turns it into an
                    // error message.
                    model.user_add_grade = int.Parse(this.txtUser_add_grade.Text.Trim());
                    model.user_del_grade = int.Parse(this.txtUser_del_grade.Text.Trim());
                    model.user_look_grade = int.Parse(this.txtUser_look_grade.Text.Trim());
                    model.user_upt_grade = int.Parse(this.txtUser_upt_grade.Text.Trim());
                    if (bllSection.Add(model))
                    {
                        Response.Redirect("./Admin.aspx");
                    }
                    else
                    {
                        showstr = string.Format(showstr, "添加", "失败");
                        type_ = MessageType.Error;
                    }
                }
                else
                {
                    // Reloading the stored record keeps title, parent_id and the latest-topic
                    // fields at their saved values; only the six form-backed fields are
                    // overwritten.
                    model = bllSection.GetSectionInfo(adminer.sys_model_id, sid);
                    model.user_names = this.txtUserNames.Text.Trim();
                    model.description = this.txtDescription.Text.Trim();
                    model.user_add_grade = int.Parse(this.txtUser_add_grade.Text.Trim());
                    model.user_del_grade = int.Parse(this.txtUser_del_grade.Text.Trim());
                    model.user_look_grade = int.Parse(this.txtUser_look_grade.Text.Trim());
                    model.user_upt_grade = int.Parse(this.txtUser_upt_grade.Text.Trim());
                    if (bllSection.Update(model))
                    {
                        showstr = string.Format(showstr, "修改", "成功");
                        type_ = MessageType.Ok;
                    }
                    else
                    {
                        showstr = string.Format(showstr, "修改", "失败");
                        type_ = MessageType.Error;
                    }
                }
            }
            catch (Exception ex) {
                showstr = "栏目设置失败->" + ex.Message;
                type_ = MessageType.Error;
            }
            ShowMessager(showstr, type_);
        }
    }
}
