/*
 * Admin list page for ads. On first load it first applies an optional single delete from the query
 * string, then fills the class filter, then binds one page of ads for the class_id filter. The
 * class id is read on every request and feeds both the dropdown selection and the data query. The
 * pager links carry class_id forward, so paging keeps the filter. The bulk delete button walks the
 * bound repeater rows and deletes every checked one.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.BLL;
using QuareNor.Common;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin
{
    public partial class Ad_Admin : AdminPager
    {
        Ad bllAd = new Ad();
        AdClass bllAdClass = new AdClass();

        /// <summary>
        /// Stays -1 when the query string has no class_id, and is passed as is to both the dropdown
        /// and the data query.
        /// </summary>
        private int classId = -1;
        private int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            base.CheckPower();//判断权限
            classId = Request.QueryString["class_id"] == null ? -1 : int.Parse(Request.QueryString["class_id"]);
            if (!IsPostBack)
            {
                string action = Request.QueryString["t"] == null ? "" : Request.QueryString["t"];
                string id = Request.QueryString["id"] == null ? "" : Request.QueryString["id"];
                if (action == "delete" && Utils.IsNumeric(id))
                {
                    // The read-only check runs before the delete, so a read-only admin never
                    // reaches it. Deleting before binding means the list shown already lacks the
                    // removed row.
                    CheckReadOnly();
                    bllAd.Delete(int.Parse(id));
                }

                BindData();
                rptAdmin_bind();
            }
        }

        private void BindData()
        {
            System.Data.DataTable dt = bllAdClass.GetList();
            ddlMenu.Items.Clear();
            // Value 0 is the catch-all entry, listed before the real classes from the table.
            ddlMenu.Items.Add(new ListItem("所有分类", "0"));
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();
                ListItem item = new ListItem(name, id);

                ddlMenu.Items.Add(item);
            }

            ddlMenu.SelectedValue = classId.ToString();
        }

        private void rptAdmin_bind()
        {
            // Page numbers start at 0 when the query string gives none.
            string curPage = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            int iCurPage = int.Parse(curPage);
            int recordCount = 0;
            System.Data.DataTable dt = bllAd.GetCDataList(pageSize, iCurPage, classId, "id", out recordCount);

            // The pager writes each page number where {0} sits in the URL template. Keeping
            // class_id in the template keeps every page link inside the same filter.
            litPager.Text = Pager.Pagination(recordCount, pageSize, iCurPage, "?class_id=" + classId + "&page={0}", "", true, true);

            rptAdmin.DataSource = dt;
            rptAdmin.DataBind();
        }

        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label labName = (Label)e.Item.FindControl("Label_name");

                System.Data.DataRowView dr1 = (System.Data.DataRowView)e.Item.DataItem;
                labName.Text = dr1["name"].ToString();
            }
        }

        //全部选择删除操作
        protected void ImageButton_all_del_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();

            int sucCount = 0;
            #region 删除选中的数据
            // Repeater items are rebuilt from view state on the postback, so each row's hidden id
            // and checkbox still match what the user saw and ticked.
            for (int k = 0; k < rptAdmin.Items.Count; k++)
            {
                int id = Convert.ToInt32(((HiddenField)rptAdmin.Items[k].FindControl("hidid")).Value.Trim());
                CheckBox cbk = (CheckBox)rptAdmin.Items[k].FindControl("ID_list");
                if (cbk.Checked == true)
                {
                    if (bllAd.Delete(id))
                    {
                        sucCount++;
                    }
                }
            }
            #endregion
            // sucCount counts only deletes that returned true, so zero means either nothing was
            // ticked or every delete failed. For example, three ticked rows with two successful
            // deletes report 2.
            if (sucCount == 0)
            {
                ShowMessager("批量删除信息失败！", MessageType.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + sucCount + "</b>条信息成功！", MessageType.Ok);
            }
        }
    }
}
