/*
 * Admin page that adds one friend link. The first load lists the link categories in a drop-down,
 * and the add button builds a FriendLinkInfo from the form and saves it through the FriendLink
 * business object, reporting success or failure.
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
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_FriendLink
{
    public partial class Add : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// bllFriendLink saves the link, and bllFriendLinkClass supplies the categories listed in
        /// the drop-down.
        /// </summary>
        private FriendLink bllFriendLink = new FriendLink();
        private FriendLinkClass bllFriendLinkClass = new FriendLinkClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                BindData();
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            DataTable dt = bllFriendLinkClass.GetList();
            ddlMenu.Items.Clear();
            // The placeholder value is empty, so submitting without choosing a category is
            // rejected when the link is added.
            ddlMenu.Items.Add(new ListItem("请选择所属分类", ""));
            foreach (DataRow dr in dt.Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();

                ListItem item = new ListItem(name, id);
                ddlMenu.Items.Add(item);
            }
        }

        /// <summary>
        /// 添加链接
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            FriendLinkInfo fModel = new FriendLinkInfo();
            int order = 0;
            // A blank or non-numeric order is stored as 0, because a failed TryParse leaves order
            // at 0.
            int.TryParse(this.txtOrder.Text.Trim(), out order);
            int classId;
            // If the selected value isn't a whole number, the add stops with a message before the
            // model is built or saved.
            if (!int.TryParse(this.ddlMenu.SelectedValue, out classId))
            {
                ShowMessager("请选择所属分类!", Type_Message.Error);
                return;
            }
            fModel.class_id = classId;
            fModel.target_url = this.txtTargetUrl.Text.Trim();
            fModel.description = this.txtDescription.Text.Trim();
            fModel.text = this.txtContent.Text.Trim();
            fModel.order = order;
            // Only Add's boolean result decides which message is shown.
            if (bllFriendLink.Add(fModel))
            {
                ShowMessager("添加链接成功!", Type_Message.Ok);
            }
            else
            {
                ShowMessager("添加链接失败!", Type_Message.Error);
            }
        }


    }
}
