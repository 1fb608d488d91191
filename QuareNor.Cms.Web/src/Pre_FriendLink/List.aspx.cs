/*
 * Lists friend links for the admin, filtered by the category in the class_id query value and split
 * into pages of pageSize rows. Page_Load checks power on every request. On first load it may
 * delete one link named by the t=delete and id query values, then fills the category drop-down and
 * binds the current page. Each repeater row carries its link id in a hidden field, which the
 * bulk-delete handler reads back on postback for every ticked row.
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
using QuareNor.Cms.Utility;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_FriendLink
{
    public class List : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlMenu;
        protected Repeater rptAdmin;
        protected ImageButton ImageButton_all_del;
        protected Literal litPager;

        FriendLink bllFriendLink = new FriendLink();
        FriendLinkClass bllFriendLinkClass = new FriendLinkClass();
        /// <summary>
        /// TryParse in Page_Load always overwrites this, so a missing or non-numeric class_id
        /// leaves it 0.
        /// </summary>
        int classId = -1;
        int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            int.TryParse(Request.QueryString["class_id"], out classId);

            if (!IsPostBack)
            {
                string thetype = Request.QueryString["t"] == null ? "" : Request.QueryString["t"];
                string theid = Request.QueryString["id"] == null ? "" : Request.QueryString["id"];
                // The id must be numeric, so int.Parse below cannot throw. CheckReadOnly runs
                // before the delete, so a read-only session stops first.
                if (thetype == "delete" && Utils.IsNumeric(theid))
                {
                    CheckReadOnly();
                    bllFriendLink.Delete(int.Parse(theid));
                }
                // The delete happens before binding, so the page shown no longer lists the removed
                // link.
                BindData();
                rptAdmin_bind();
            }
        }

        /// <summary>
        /// 绑定资料
        /// </summary>
        private void BindData()
        {
            DataTable dt = bllFriendLinkClass.GetList();
            ddlMenu.Items.Clear();
            // This first entry has an empty value and stands for all categories.
            ddlMenu.Items.Add(new ListItem("所有分类", ""));
            foreach (DataRow row in dt.Rows)
            {
                string id = row["id"].ToString();
                string name = row["name"].ToString();
                ListItem li = new ListItem(name, id);
                ddlMenu.Items.Add(li);
            }
            ddlMenu.SelectedValue = classId.ToString();
        }

        /// <summary>
        /// 绑定资料到repeater
        /// </summary>
        private void rptAdmin_bind()
        {

            // A missing page value means page 0, and a non-numeric one makes int.Parse throw.
            string strPage = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            int page = int.Parse(strPage);
            
            // The pager puts each page number into the {0} placeholder. For example, with classId
            // 2 the template starts class_id=2&page={0}, followed by the parameters from
            // GetBaseParams.
            string urlReplace = "class_id=" + classId + "&page={0}" + GetBaseParams("&");
            
            int totalCount = 0;
            // totalCount comes back through the out parameter and, with pageSize and page, drives
            // the pager below.
            DataTable dt = bllFriendLink.GetCDataList(pageSize, page, classId, "id", out totalCount);
            litPager.Text = Pager.Pagination(totalCount, pageSize, page, urlReplace, "", true, true);

            rptAdmin.DataSource = dt;
            rptAdmin.DataBind();
        }
        /// <summary>
        /// 绑定 repeater事件
        /// </summary>
        protected void rptAdmin_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Header and footer rows carry no data item, so only item and alternating rows are
            // filled.
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item)
            {
                Label Label_name = (Label)e.Item.FindControl("Label_name");

                DataRowView row = (DataRowView)e.Item.DataItem;
                Label_name.Text = row["name"].ToString();
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        protected void ImageButton_all_del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            int CountAll = 0;

            for (int i = 0; i < this.rptAdmin.Items.Count; i++)
            {
                // The hidden id is parsed for every row, whether or not it is ticked.
                int ChkVal = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidid")).Value.Trim());
                CheckBox ChkBox = (CheckBox)this.rptAdmin.Items[i].FindControl("ID_list");
                if (ChkBox.Checked)
                {
                    // Only deletes that report success are counted, so the message shows how many
                    // went through.
                    if (bllFriendLink.Delete(ChkVal))
                    {
                        CountAll++;
                    }
                }
            }

            // Zero means either that nothing was ticked or that every delete failed, and both
            // cases show the failure message.
            if (CountAll == 0)
            {
                ShowMessager("批量删除信息失败！", Type_Message.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + CountAll + "</b>条信息成功！", Type_Message.Ok);
            }
        }
    }
}
