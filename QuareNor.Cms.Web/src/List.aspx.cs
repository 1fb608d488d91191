/*
 * Admin page listing ads, optionally filtered by the class id in the query string, with paging,
 * single delete by query string and batch delete by checkbox. Page_Load reads class_id on every
 * request. On first load it runs any requested delete before filling the class dropdown and
 * binding the ad repeater, so the deleted ad no longer appears in the list. Batch delete walks the
 * rendered repeater rows, reading each row's hidden id and checkbox, and reports how many deletes
 * succeeded.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin
{
    /// <summary>
    /// 广告管理
    /// </summary>
    public partial class List : AdminPager
    {
        private Ad bllAd = new Ad();
        private AdClass bllAdClass = new AdClass();
        /// <summary>
        /// Stays -1 when class_id is absent; it is used for the dropdown selection, the list query
        /// and the pager links.
        /// </summary>
        private int classId = -1;
        /// <summary>
        /// Used for both the data query and the pager, so the page links line up with the rows
        /// fetched.
        /// </summary>
        private int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // Parsed on postbacks too, although only the first load binds with it.
            classId = Request.QueryString["class_id"] == null ? -1 : int.Parse(Request.QueryString["class_id"]);
            if (!IsPostBack)
            {
                string type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"];
                string id = Request.QueryString["id"] == null ? "" : Request.QueryString["id"];
                // A delete runs only when t is exactly "delete" and id passes Utils.IsNumeric;
                // otherwise the page just lists.
                if (type == "delete" && Utils.IsNumeric(id))
                {
                    CheckReadOnly();
                    bllAd.Delete(int.Parse(id));
                }
                // Binding comes after the delete so the list reflects it.
                BindData();
                rptAdmin_bind();
            }
        }

        //绑定分类列表
        private void BindData()
        {
            DataTable dt = bllAdClass.GetList();
            ddlMenu.Items.Clear();
            // Value "0" stands for all classes.
            ddlMenu.Items.Add(new ListItem("所有分类", "0"));
            foreach (DataRow dr in dt.Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();
                ListItem li = new ListItem(name, id);
                ddlMenu.Items.Add(li);
            }
            ddlMenu.SelectedValue = classId.ToString();
        }

        //绑定广告列表
        private void rptAdmin_bind()
        {
            // A missing page value becomes "0"; a present one is trimmed before parsing.
            string pageText = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            int pageIndex = int.Parse(pageText);
            int recordCount = 0;
            // Returns only the requested page's rows and sets recordCount to the total, which the
            // pager needs.
            DataTable dt = bllAd.GetCDataList(pageSize, pageIndex, classId, "id", out recordCount);
            // The link keeps the class filter and leaves {0} for the pager's page number, e.g.
            // classId 3 gives "?class_id=3&page={0}" plus the base params joined with "&".
            litPager.Text = Pager.Pagination(recordCount, pageSize, pageIndex, "?class_id=" + classId + "&page={0}" + GetBaseParams("&"), "", true, true);
            rptAdmin.DataSource = dt;
            rptAdmin.DataBind();
        }

        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows have no data item, so only data rows are filled.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lblName = (Label)e.Item.FindControl("Label_name");
                DataRowView drv = (DataRowView)e.Item.DataItem;
                lblName.Text = drv["name"].ToString();
            }
        }

        //批量删除
        protected void ImageButton_all_del_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int count = 0;
            // The repeater is not rebound on postback, so these are the rows rendered before the
            // click.
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                int id = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidid")).Value.Trim());
                CheckBox cbx = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (cbx.Checked)
                {
                    // Only deletes that return true are counted.
                    if (bllAd.Delete(id))
                    {
                        count++;
                    }
                }
            }
            // Zero covers both nothing checked and every checked delete failing.
            if (count == 0)
            {
                ShowMessager("批量删除信息失败！", Type_Message.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + count + "</b>条信息成功！", Type_Message.Ok);
            }
        }
    }
}
