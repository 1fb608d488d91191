/*
 * Lists friend links a page at a time, optionally filtered by category, and deletes them one at a
 * time from a link or in bulk from ticked rows. The category id is parsed on every request and
 * sets both the drop-down selection and the pager links. On the first request a single delete runs
 * before the drop-down and list are bound, so the removed link is already gone from the page
 * shown. Each row's name label is filled in ItemDataBound from the bound data row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Common;

/// <summary>
/// 友情链接列表
/// </summary>
namespace QuareNor.Cms.Web.Admin.Pre_FriendLink
{
    public class Admin : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlMenu;
        protected Repeater rptAdmin;
        protected ImageButton ImageButton_all_del;
        protected Literal litPager;

        #region 实例BLL

        /// <summary>
        /// 友情链接列表
        /// </summary>
        FriendLink bllFriendLink = new FriendLink();
        /// <summary>
        /// 友情连接分类
        /// </summary>
        FriendLinkClass bllFriendLinkClass = new FriendLinkClass();
        #endregion

        #region 接收参数
        int classId = -1;
        #endregion

        int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            //管理员权限验证标记
            CheckPower();

            // When class_id is missing or not a number, TryParse sets classId to 0.
            int.TryParse(Request.QueryString["class_id"], out classId);

            if (!IsPostBack)
            {

                string type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"];
                string id = Request.QueryString["id"] == null ? "" : Request.QueryString["id"];
                if (type == "delete" && Utils.IsNumeric(id))
                {
                    CheckReadOnly();
                    bllFriendLink.Delete(int.Parse(id));
                }

                //初始化菜单列表
                BindData();

                //菜单列表绑定
                rptAdmin_bind();
            }
        }

        #region 初始化菜单列表 cms_friendlink_class
        private void BindData()
        {
            DataTable dt = bllFriendLinkClass.GetList();
            this.ddlMenu.Items.Clear();
            // The first entry has an empty value and stands for all categories; the others use
            // each category's id as their value.
            this.ddlMenu.Items.Add(new ListItem("所有分类", ""));
            foreach (DataRow dr in dt.Rows)
            {
                string value = dr["id"].ToString();
                string name = dr["name"].ToString();
                ListItem li = new ListItem(name, value);
                this.ddlMenu.Items.Add(li);

            }
            // The drop-down item is chosen by matching classId's text against the id values added
            // above.
            this.ddlMenu.SelectedValue = classId.ToString();
        }
        #endregion

        /// <summary>
        /// 绑定
        /// </summary>
        private void rptAdmin_bind()
        {
            string page = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();

            int _page = int.Parse(page);

            string para;
            // classId goes into the pager links as a plain number, and {0} takes each page number,
            // so paging keeps the category filter.
            para = "class_id=" + classId + "&page={0}";
            //取得分页数
            int count = 0;
            // The page number goes to the query unchanged, the same number the pager receives.
            DataTable dt = bllFriendLink.GetCDataList(pageSize, _page, classId, "id", out count);
            //初始化分页数值
            litPager.Text = QuareNor.Common.Pager.Pagination(count, pageSize, _page, para, "", true, true); ;
            this.rptAdmin.DataSource = dt;
            this.rptAdmin.DataBind();
        }

        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {

            // Header, footer and separator items carry no data row, so only item and alternating
            // item rows are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label Label_name = (Label)e.Item.FindControl("Label_name");
                // DataItem is a DataRowView because the repeater is bound to a DataTable, whose
                // rows are supplied through its default view.
                DataRowView drv = (DataRowView)e.Item.DataItem;
                Label_name.Text = drv["name"].ToString();
            }
        }

        /// <summary>
        /// 删除选择
        /// </summary>
        protected void ImageButton_all_del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            int del_number = 0;
            for (int i = 0; i < this.rptAdmin.Items.Count; i++)
            {
                int id = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidid")).Value.Trim());
                CheckBox ID_list = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (ID_list.Checked)
                {
                    // A link is counted only when Delete reports success, so if every call fails
                    // the error message shows.
                    if (bllFriendLink.Delete(id))
                    {
                        del_number += 1;
                    }
                }
            }
            if (del_number == 0)
            {
                ShowMessager("批量删除信息失败！", MessageType.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + del_number + "</b>条信息成功！", MessageType.Ok);
            }
        }
    }
}
